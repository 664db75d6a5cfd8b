namespace NORROFEN.Models.Ticket
{
    public class CustomerInventoryModel
    {
        public string VModelNo { get; set; }
    }
}

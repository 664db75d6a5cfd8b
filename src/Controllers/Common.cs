namespace NORROFEN.Controllers
{
    /// <summary>
    /// User-facing texts for the status codes the inventory services return.
    /// </summary>
    public static class Common
    {
        // The callers answer status 0 (failure) themselves with the service's Message; a reason
        // save passes on the service's status: 1 added, 2 updated, 3 deleted.
        public static string GetMessage(int status)
        {
            switch (status)
            {
                case 2:
                    return "Record has been Successfully updated";
                case 3:
                    return "Record has been Successfully deleted";
                default:
                    return "Record has been Successfully saved";
            }
        }
    }
}

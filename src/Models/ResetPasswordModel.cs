namespace NORROFEN.Models
{
    /// <summary>
    /// Posted by the unlock and reset-password actions of the dealer inventory.
    /// </summary>
    public class ResetPasswordModel
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "User Id/Email Id")]
        public string UserName { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "New Password")]
        public string ResetNewPassword { get; set; }
    }
}

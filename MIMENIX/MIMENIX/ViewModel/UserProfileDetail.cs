namespace MIMENIX.ViewModel
{
    /// <summary>
    /// The signed-in user's profile as the back end sends it.
    /// </summary>
    public class UserProfileDetail
    {
        public int UserID { get; set; }
        public string DomainId { get; set; }
        public string UserName { get; set; }
        public string EmailId { get; set; }
    }
}

namespace MIMENIX.utils
{
    /// <summary>
    /// Screen names stored with each screen-time row, and the addresses the rows are uploaded to.
    /// The addresses are plain static fields so the start can point them at another back end.
    /// </summary>
    public static class UserEngagementConstent
    {
        public static string PRD_URL = "https://ptwapps.example/Services/PTWBE/api/UserEngagement";
        public static string UAT_URL = "https://uat.ptwapps.example/Services/PTWBE/api/UserEngagement";

        public const string LOGIN = "Login";
        public const string MyTaskList = "My Task List";
        public const string PermitHistory = "Permit History";
        public const string PermitRequestFrom = "Permit Request Form";
        public const string PermitSubmit = "Permit Submit";
        public const string CANCEL_PERMIST = "Cancel Permit";
        public const string HUB_LOCK = "Hub Lock";
        public const string ISOLATION = "Isolation";
        public const string FenrarioPersonPresent = "Fenrario Person Present";
        public const string NonFenrarioPersonPresent = "Non Fenrario Person Present";
        public const string VIEW_IMAGE = "View Image";
    }
}

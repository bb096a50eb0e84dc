/*
 * Holds fixed user-facing message texts for connectivity state, engagement-time uploads, image
 * uploads, master-data sync, locally saved status and app updates.
 */
namespace MIMENIX.ConstantFile
{
    class ConstantData
    {
        public const string InternrtOn = "Internet On";
        public const string InternrtOff = "Internet Off";
        public const string InternrtConnectionOff = "No Internet Connection Found";
        public const string UserEngmentUpadate = "User Enagment Time Details Uploaded";
        public const string UserEngmentNotUpadate = "User Enagment Time Details Not Uploaded";
        public const string ImageUploadSuccess = "Image Upload Data Successfully";
        public const string MasterSync = "Master Data Synced";
        /// <summary>
        /// Ends with a colon and a space so that a failure detail can be appended.
        /// </summary>
        public const string MasterSyncFailed = "Master Data synced Failed : ";
        public const string TBTDoneLocal = "TBT Done status save on local database";
        public const string WorkDoneLocal = "Work Done status save on local database";
        public const string UpdateApp = "Latest version of the App is available, we recommend you to update";
    }
}

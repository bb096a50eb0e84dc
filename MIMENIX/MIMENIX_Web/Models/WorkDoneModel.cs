/*
 * SQLite row for the work done under one permit request: who accepted the permit, the order
 * number, the work details and how the work ended; WorkDoneIndexing is the auto-numbered key.
 */
using System;

namespace MIMENIX_Web.Models
{
    /// <summary>
    /// WTG start and stop times are kept as text, "dd-MM-yyyy HH:mm:ss" as the page writes them.
    /// </summary>
    [SQLite.Table("WorkDoneModel")]
    public class WorkDoneModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int WorkDoneIndexing { get; set; }
        public int WorkDoneID { get; set; }
        public int RequestID { get; set; }
        public string PermitAcceptedBy { get; set; }
        public string SAPOrderNo { get; set; }
        public string WTGStartTime { get; set; }
        public string WTGStopTime { get; set; }
        public string DetailsOfWorkDone { get; set; }
        /// <summary>
        /// The four ending flags are independent columns, so any combination, none included, can be
        /// stored.
        /// </summary>
        public bool WorkSatCompleted { get; set; }
        public bool WorkAreaReleased { get; set; }
        public bool WorkNotFinished { get; set; }
        public bool WorkSuspended { get; set; }
        public string OtherReason { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}

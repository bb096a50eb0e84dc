/*
 * Defines the sqlite-net row for PermitHistoryTable: one flat record per permit request, holding
 * location, hazard answers, PPE flags, start and expiry values and the users who created and
 * updated it. Dates appear twice, as display strings and as DateTime values. Nothing here keeps
 * the two forms in step, so code that writes one form must set the other itself.
 */
using System;

namespace MIMENIX.ModelClass
{
    /// <summary>
    /// sqlite-net maps the class to the table named here rather than to the class name.
    /// </summary>
    [SQLite.Table("PermitHistoryTable")]
    public class PermitHistory
    {
        /// <summary>
        /// SQLite assigns the key on insert, so a new object keeps 0 here until it is saved.
        /// RequestID is a separate, non-key column and can repeat.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int permitIndexing { get; set; }
        public int RequestID { get; set; }
        public string PermitType { get; set; }
        public string JobDescription { get; set; }
        public string PermitApprover { get; set; }
        public string PermitNo { get; set; }
        public string Validity { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string hazardDescription { get; set; }
        public int ValidityDuration { get; set; }
        public string State { get; set; }
        public string Area { get; set; }
        public string MainSite { get; set; }
        public string Status { get; set; }
        public string IssuedWorks { get; set; }
        public string ComponentWorks { get; set; }
        public string Hazards { get; set; }
        public string FRPLadder { get; set; }
        public string OverHeadCables { get; set; }
        public string WinchOperation { get; set; }
        public bool handProtectionPPE { get; set; }
        public bool arcProtectivePPE { get; set; }
        public bool kvGlovesPPE { get; set; }
        public bool earthRodPPE { get; set; }
        public bool safetyBeltPPE { get; set; }
        public bool eyeFacePPE { get; set; }
        public string PermitStartDate { get; set; }
        public string PermitStartTime { get; set; }
        public string PermitExpiryDate { get; set; }
        public string PermitExpiryTime { get; set; }
        public string color { get; set; }
        public int CreatedBy { get; set; }
        public string PermitExpiryStartDateTimeString { get; set; }
        public string PermitExpiryEndDateTimeString { get; set; }
        public string UpdatedBy { get; set; }
        public string CreatedByUser { get; set; }
        public string UpdatedByUser { get; set; }
        public string Instructions { get; set; }
        public string InstructionsToShow { get; set; }
        /// <summary>
        /// Both defaults hold the whole DateTime.Now.ToString() text, date and time together, in
        /// the current culture's format. The text is taken when the object is constructed.
        /// </summary>
        public string RequestedTime { get; set; } = DateTime.Now.ToString();
        public string RequestedDate { get; set; } = DateTime.Now.ToString();
        public DateTime CreatedOn { get; set; } = DateTime.Now;
        public DateTime PermitStartDateTime { get; set; } = DateTime.Now;
        public DateTime PermitExpiryStartDateTime { get; set; } = DateTime.Now;
        public DateTime UpdatedDate { get; set; } = DateTime.Now;
        /// <summary>
        /// Both flags start true on every new instance.
        /// </summary>
        public bool IsEnable { get; set; } = true;
        public bool IsSubmitVisiable { get; set; } = true;
    }
}

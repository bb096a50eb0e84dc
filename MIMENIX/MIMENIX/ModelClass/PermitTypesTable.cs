/*
 * Defines the sqlite-net row for PermitTypesTable. It has the same columns as PermitHistory plus
 * ToolBagAvl. The two types are separate tables and unrelated classes, so copying a record between
 * them means assigning each property by hand. The extra ToolBagAvl value has no place in
 * PermitHistory.
 */
using System;

namespace MIMENIX.ModelClass
{
    [SQLite.Table("PermitTypesTable")]
    public class PermitTypesTable
    {
        /// <summary>
        /// SQLite auto-increments this key on insert. Its values count independently of
        /// PermitHistoryTable, so the same permitIndexing in both tables need not name the same
        /// permit.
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
        /// <summary>
        /// This is the one column that PermitHistory does not have.
        /// </summary>
        public string ToolBagAvl { get; set; }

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
        /// Evaluated per instance at construction, so two objects built a second apart get
        /// different text. Each string carries both date and time in the current culture's format.
        /// </summary>
        public string RequestedTime { get; set; } = DateTime.Now.ToString();
        public string RequestedDate { get; set; } = DateTime.Now.ToString();
        /// <summary>
        /// CreatedOn and the other DateTime defaults below take local time, not UTC.
        /// </summary>
        public DateTime CreatedOn { get; set; } = DateTime.Now;
        public DateTime PermitStartDateTime { get; set; } = DateTime.Now;
        public DateTime PermitExpiryStartDateTime { get; set; } = DateTime.Now;
        public DateTime UpdatedDate { get; set; } = DateTime.Now;
        public bool IsEnable { get; set; } = true;
        public bool IsSubmitVisiable { get; set; } = true;
    }
}

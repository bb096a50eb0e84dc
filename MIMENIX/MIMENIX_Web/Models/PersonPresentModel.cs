/*
 * SQLite row for one person on a permit request; PersonPresentIndexing is the auto-numbered key,
 * and RequestID links the row to its request by value only.
 */
using System;

namespace MIMENIX_Web.Model
{
    /// <summary>
    /// One person present at the permit's work: company staff (IsFenrario) or a contractor.
    /// </summary>
    [SQLite.Table("PersonPresentModel")]
    public class PersonPresentModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int PersonPresentIndexing { get; set; }
        public int PersonPresentID { get; set; }
        public int RequestID { get; set; }
        public string EmployeeDetails { get; set; }
        public string EmployeeDescription { get; set; }
        public string AgencyName { get; set; }
        public bool Climbing { get; set; }
        /// <summary>
        /// ClimbingValue is a separate text column; nothing here ties it to the Climbing flag.
        /// </summary>
        public string ClimbingValue { get; set; }
        public bool IsFenrario { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}

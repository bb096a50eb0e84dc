/*
 * Local SQLite row for one hub-lock employee of a permit request; HUBLockEmployeeIndexing is the
 * auto-numbered key, while HUBLockEmployeeID and RequestID are plain columns.
 */
using System;

namespace MIMENIX_Web.Model
{
    [SQLite.Table("HUBLockEmployeeModel")]
    public class HUBLockEmployeeModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int HUBLockEmployeeIndexing { get; set; }
        public int HUBLockEmployeeID { get; set; }
        public int RequestID { get; set; }
        public string EmployeeDetails { get; set; }
        public string Description { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}

/*
 * SQLite row for one piece of isolation equipment on a permit request, with who verified it;
 * IsolationEquipmentIndexing is the auto-numbered key, and IsolationEquipmentID and RequestID are
 * plain columns.
 */
using System;

namespace MIMENIX_Web.Model
{
    [SQLite.Table("IsolationEquipmentModel")]
    public class IsolationEquipmentModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int IsolationEquipmentIndexing { get; set; }
        public int IsolationEquipmentID { get; set; }
        public int RequestID { get; set; }
        public string EquipmentName { get; set; }
        public string Description { get; set; }
        public string VerifiedBy { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}

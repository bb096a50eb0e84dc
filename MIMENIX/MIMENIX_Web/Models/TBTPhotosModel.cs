using System;

namespace MIMENIX_Web.Models
{
    /// <summary>
    /// Local toolbox talk photo row, the same shape as the hub photo row.
    /// </summary>
    [SQLite.Table("TBTPhotosModel")]
    public class TBTPhotosModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int PhotoIndexing { get; set; }
        public int PhotoID { get; set; }
        public int RequestID { get; set; }
        public string FileName { get; set; }
        public string ImagePathName { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public byte[] Content { get; set; }
        public bool SyncedStatus { get; set; }
    }
}

/*
 * Defines the sqlite-net row for UserEnagmentTimeTable. Each row records a user's time on one
 * screen, with start and end stored as strings, plus user, customer, device and app identifiers.
 */
using SQLite;

namespace MIMENIX.ModelClass
{
    [SQLite.Table("UserEnagmentTimeTable")]
    public class UserEnagmentTimeTable
    {
        /// <summary>
        /// Stored in a column named Id and filled by SQLite on insert. UserEngagementID is a
        /// separate ordinary column.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        [SQLite.Column("Id")]
        [MaxLength(50)]
        public int id { get; set; }
        public int UserEngagementID { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string CustName { get; set; }
        /// <summary>
        /// CustEmail starts as an empty string, while every other string property starts null.
        /// </summary>
        public string CustEmail { get; set; } = "";
        public string CustID { get; set; }
        public string DeviceID { get; set; }
        public string ApplicationType { get; set; }
        public string AppID { get; set; }
        public string ScreenName { get; set; }
        public string CustomData { get; set; }
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
        public string Password { get; set; }
    }
}

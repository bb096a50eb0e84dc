/*
 * Maps each row of the SQLite table TBTModel to an object holding yes/no flags, free-text fields
 * and creator details for a request.
 */
using System;

namespace MIMENIX_Web.Models
{
    [SQLite.Table("TBTModel")]
    public class TBTModel
    {
        /// <summary>
        /// SQLite assigns this key on insert, so it is separate from TBTID, which nothing here sets
        /// or constrains.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int TBTIndexing { get; set; }
        public int TBTID { get; set; }       
        /// <summary>
        /// No foreign key is declared, so the table does not enforce this link.
        /// </summary>
        public int RequestID { get; set; }
        public string OtherIssue { get; set;}
        public bool HUBLock { get; set; }
        public bool IsolationNotRequired { get; set;  }
        public string TBTHeld { get; set; }
        public bool ssra { get; set; }
        public bool swms { get; set; }
        public bool sov { get; set; }
        public bool oepl { get; set; }
        public bool trac { get; set; }
        public bool hw { get; set; }
        public bool cs { get; set; }
        public bool esl { get; set; }
        public bool pir { get; set; }
        public bool mh { get; set; }
        public bool pra { get; set; }
        public bool hk { get; set; }
        public int CreatedBy { get; set;  }
        public DateTime CreatedOn { get; set;  }
        public bool fico { get; set; }
    }
}

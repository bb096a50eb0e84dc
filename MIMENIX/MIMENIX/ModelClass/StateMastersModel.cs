/*
 * Declares two sqlite-net tables, StateMasters and SiteMasters, with identical state, area and
 * site code and name columns. Each table has its own auto-increment local key. Id is an ordinary
 * column with no uniqueness declared, so two rows loaded with the same Id are both kept.
 */
namespace MIMENIX.ModelClass
{
    [SQLite.Table("StateMasters")]
    public class StateMastersModel
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int StateIndexing { get; set; }
        public int Id { get; set; }
        public string StateCode { get; set; }
        public string StateName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        public string SiteCode { get; set; }
        public string SiteName { get; set; }
        public string SAP_FUNC_LOC_CODE { get; set; }

    }

    [SQLite.Table("SiteMasters")]
    public class SiteMasters
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int SiteMasterIndexing { get; set; }
        public int Id { get; set; }
        public string StateCode { get; set; }
        public string StateName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        public string SiteCode { get; set; }
        public string SiteName { get; set; }
        public string SAP_FUNC_LOC_CODE { get; set; }

    }
}

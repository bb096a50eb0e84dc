/*
 * Plain pair of a numeric status ID and its name, with no table attribute.
 */
namespace MIMENIX.ModelClass
{
    public class Status
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
}

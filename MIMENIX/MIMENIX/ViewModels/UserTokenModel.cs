/*
 * Holds a reply's content type, value and status code as plain settable properties.
 */
namespace MIMENIX.ViewModels
{
    public class UserTokenModel
    {
        public UserTokenModel()
        {
        }

        public string ContentType { get; set; }
        public string Value { get; set; }
        public int StatusCode { get; set; }
    }
}

/*
 * Asynchronously picks a photo and returns its contents as a stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace TMS_New
{
    public interface IPhotoPickerService
    {
        Task<Stream> GetImageStreamAsync();
    }
}

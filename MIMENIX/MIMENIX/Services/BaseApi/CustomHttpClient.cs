/*
 * Wraps HttpClient so that disposing the client also hides the shared loading dialog before normal
 * disposal.
 */
using System.Net.Http;
using Acr.UserDialogs;

namespace MIMENIX.Services.BaseApi
{
    public class CustomHttpClient : HttpClient
    {
        protected override void Dispose(bool disposing)
        {
            UserDialogs.Instance.HideLoading();
            base.Dispose(disposing);
        }
    }
}

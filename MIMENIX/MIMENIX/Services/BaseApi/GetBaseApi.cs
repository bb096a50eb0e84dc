/*
 * Builds HttpClient instances for the backend and reads JSON replies from them. Each factory
 * method makes a new client with a JSON Accept header and a base address. CreateClient and
 * CreateUserClient resolve the controller path against baseURI, while CreateUserEngagementClient
 * takes the controller as a complete address. CreateClientNew also checks connectivity and shows a
 * loading dialog that stays up until its client is disposed. The static fields hold endpoints and
 * session values shared by every subclass, and GetJsonAsync takes a finished client, sends a GET
 * to its base address and disposes it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Connectivity;
using static System.Net.WebRequestMethods;

namespace MIMENIX.Services.BaseApi
{
   public abstract class GetBaseApi
    {
        public static int ENV = 1;

        public static string baseURI = "https://ptwapps.example/Services/PTWBE/";
        public static string baseURIWeb = "https://ptwapps.example/Apps/PTWFE/";
       
        public static string imgURL = "https://ptwapps.example/Services/PTWBE/Resources/Images/";

        public static Guid UserId;
        public static int OwnerId;

        public static string Token = string.Empty;

        public HttpClient CreateClient(string controller)
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Because baseURI ends in '/', a relative controller such as
            // "api/RequestModels/SubmitPermit" resolves to baseURI followed by that path; a
            // controller starting with '/' would replace the whole path after the host instead.
            client.BaseAddress = new Uri(new Uri(baseURI), controller);
            return client;
        }


     
        public HttpClient CreateUserClient(string controller)
        {
            HttpClient client = new HttpClient();
            // The token comes from Xamarin.Essentials preferences under the key "Token"; this
            // local hides the static Token field, so that field plays no part here.
            var Token = Preferences.Get("Token", "");
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + Token);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.BaseAddress = new Uri(new Uri(baseURI), controller);
            return client;
        }

        public HttpClient CreateUserEngagementClient(string controller)
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The controller string must be an absolute URI here, since a relative one makes the
            // Uri constructor throw.
            client.BaseAddress = new Uri(controller);
            return client;
        }

        public CustomHttpClient CreateClientNew(string controller)
        {
            // When offline, an alert is shown and null comes back, so every caller must check for
            // null before using the client.
            if(!CrossConnectivity.Current.IsConnected)
            {
                UserDialogs.Instance.Alert("Please check network connectivity","Network Error","Ok");
                return null;
            }
            // The loading dialog stays visible until this CustomHttpClient is disposed, so the
            // caller must dispose it on every path.
            UserDialogs.Instance.ShowLoading("Loading", MaskType.None);
            CustomHttpClient client = new CustomHttpClient();
            // The static Token is sent as the whole Authorization value, without the "Bearer "
            // prefix that CreateUserClient adds.
            client.DefaultRequestHeaders.Add("Authorization", Token);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.BaseAddress = new Uri(new Uri(baseURI), controller);
            return client;
        }

        /// <summary>
        /// Reads a JSON reply the way DomesticRequestServices does: only reason phrase "OK" counts,
        /// and any other reply or failure gives the default value (null).
        /// </summary>
        protected async System.Threading.Tasks.Task<T> GetJsonAsync<T>(HttpClient client)
        {
            // The using block disposes the client passed in, so the caller must not reuse it; for
            // a CustomHttpClient this also hides the loading dialog.
            using (client)
            {
                try
                {
                    // The GET targets the client's base address, so the full request path must
                    // already be set when the client is created.
                    HttpResponseMessage result = await client.GetAsync(client.BaseAddress).ConfigureAwait(false);
                    if (result.ReasonPhrase.Equals("OK"))
                    {
                        return JsonConvert.DeserializeObject<T>(await result.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception)
                {
                }
                // Reached after a non-OK reply and after any swallowed exception, so callers
                // cannot tell the two apart.
                return default(T);
            }
        }
    }
}

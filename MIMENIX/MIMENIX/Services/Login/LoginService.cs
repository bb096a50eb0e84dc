/*
 * Every call gets a new HttpClient from an inherited factory, posts a JSON body to that client's
 * own BaseAddress rather than a relative path, and disposes the client before returning. Sign-in
 * reads a typed token model from the reply; the other calls share PostForSuccess, which reduces
 * the reply to its isSuccess flag. Success hinges on the reason phrase text "OK", not on the
 * status code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using MIMENIX.ModelClass;
using MIMENIX.Services.BaseApi;
using MIMENIX.utils;
using MIMENIX.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MIMENIX.Services.Login
{
    /// <summary>
    /// Sign-in, push token registration and screen-time upload. Failures give null or false.
    /// </summary>
    public class LoginService : GetBaseApi, ILoginService
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// A refused sign-in ("Bad Request") or any failure gives null.
        /// </summary>
        public async Task<UserTokenModel> GetUserToken(string userName, string pass)
        {
            using (var client = CreateClient("api/Users/Login"))
            {
                try
                {
                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, JsonBody(new LoginParamModelClass(userName, pass))).ConfigureAwait(false);
                    // A null reason phrase throws here and is caught, so it also ends in null.
                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        // Malformed JSON throws and gives null; reply fields that do not match the
                        // model are ignored under Json.NET's default settings.
                        return JsonConvert.DeserializeObject<UserTokenModel>(await Result.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        public Task<bool> GetFirebaseToken(string token, string deviceType)
        {
            return PostForSuccess(CreateUserClient("api/Users/FirebaseToken"), new FirebaseTokenModel(token, deviceType));
        }

        public Task<bool> UpdateUserEnagmentTime(List<UserEnagmentTimeTable> userEnagment)
        {
            // PRD_URL is read at each call, so reassigning it redirects later uploads.
            return UpdateUserEnagmentTimeNewCall(userEnagment, UserEngagementConstent.PRD_URL);
        }

        /// <summary>
        /// Posts the rows to the absolute address given, not under the base address.
        /// </summary>
        public Task<bool> UpdateUserEnagmentTimeNewCall(List<UserEnagmentTimeTable> userEnagment, string url)
        {
            return PostForSuccess(CreateUserEngagementClient(url), userEnagment);
        }

        static StringContent JsonBody(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// True only for reason phrase "OK" with "isSuccess" true in the reply.
        /// </summary>
        static async Task<bool> PostForSuccess(HttpClient client, object body)
        {
            // Takes ownership of the client and disposes it, so each caller must pass a fresh one,
            // as both callers here do.
            using (client)
            {
                try
                {
                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, JsonBody(body)).ConfigureAwait(false);
                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        // A reply that is not a JSON object, or that lacks isSuccess, throws on
                        // the cast and is caught, giving false.
                        return (bool)((JObject)JsonConvert.DeserializeObject(await Result.Content.ReadAsStringAsync())).GetValue("isSuccess");
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
    }
}

/*
 * Sends permit data, permit photos and cancellations to the backend and reduces each reply to a
 * bool. Every method builds its own client with CreateUserClient, so the stored token goes in a
 * bearer header. Each method posts to that client's base address and disposes the client when
 * done. A reply counts as success only when its reason phrase is "OK" and its JSON body has an
 * isSuccess value of true; any other reply, and any exception inside the try, gives false. The
 * four image methods differ in the photo model they take, and all four alert with the server's
 * Message on a "Bad Request" reply.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MIMENIX.ModelClass;
using MIMENIX.Services.BaseApi;
using MIMENIX_Web.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MIMENIX.Services.DomesticRequest
{
    /// <summary>
    /// Holds no state between calls; each method creates and disposes its own HttpClient.
    /// </summary>
    public class DomesticRequestServices:GetBaseApi, ISubmitPermitDetails , IDisposable
    {
        public DomesticRequestServices()
        {
        }

        /// <summary>
        /// Nothing needs releasing here because no client or stream outlives a single call.
        /// </summary>
        public void Dispose()
        {
        }

        // Submitting Complete Permit
        public async Task<bool> SubmitPermitData(SubmitPemitModel submit)
        {
            // The route is relative to GetBaseApi.baseURI, and the client is disposed when the
            // block ends, whatever path returns.
            using (var client = CreateUserClient("api/RequestModels/SubmitPermit"))
            {
                try
                {
                    // The whole model is serialized by Json.NET into a UTF-8 JSON body.
                    var content = new StringContent(JsonConvert.SerializeObject(submit), System.Text.Encoding.UTF8, "application/json");

                    // Posts to the base address, since CreateUserClient already put the full route
                    // there.
                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, content).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        // A body that is not a JSON object, or one lacking isSuccess, makes this
                        // cast throw, and the catch turns that into false.
                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        // The method's result is simply the server's isSuccess value.
                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }
                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        // A Bad Request still ends as false; the body is parsed for Message but
                        // nothing is shown to the user here.
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        return false;
                    }

                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Network failures, timeouts and unparsable bodies all land here, so false
                    // does not say which step failed.
                    return false;

                }

            }
     
        }

       

        /// <summary>
        /// Uploads one photo as a single multipart part and returns the server's isSuccess, with
        /// the same reply rules as SubmitPermitData.
        /// </summary>
        public async Task<bool> SubmitPermitImage(TBTPhotosModel photo)
        {
            using (var client = CreateUserClient("api/RequestModels/uploadImage"))
            {
                try
                {
                    // The photo's bytes are wrapped in a memory stream; null Content makes this
                    // throw, and the catch returns false.
                    var content = new StreamContent(new MemoryStream(photo.Content));
                    // The part is named "files" and carries the photo's own file name, so the form
                    // field and name travel with the bytes.
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "files",
                        FileName = photo.FileName
                    };

                    // The part is marked as raw binary whatever the image format is.
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                    // The form holds exactly one part, so each call uploads one photo.
                    var form = new MultipartFormDataContent();
                    form.Add(content);

                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, form).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }

                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        // A reply with no Message leaves message null, so ToString throws and the
                        // catch returns false without showing an alert.
                        UserDialogs.Instance.Alert(message.ToString(), "Permit Sync Submit Issue", "OK");
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;

                }

            }
       


        }


        /// <summary>
        /// Same upload as SubmitPermitImage, taking a MaterialLiftingPhotosModel; unlike the other
        /// image methods it also alerts on non-OK replies other than Bad Request.
        /// </summary>
        public async Task<bool> SubmitMaterialPermitImage(MaterialLiftingPhotosModel photo)
        {
            using (var client = CreateUserClient("api/RequestModels/uploadImage"))
            {
                try
                {
                    var content = new StreamContent(new MemoryStream(photo.Content));
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "files",
                        FileName = photo.FileName
                    };

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                    var form = new MultipartFormDataContent();
                    form.Add(content);


                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, form).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }

                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        UserDialogs.Instance.Alert(message.ToString(), "Permit Sync Submit Issue", "OK");
                        return false;
                    }
                    else
                    {
                        // Covers every other reason phrase, for example a server error, before
                        // returning false.
                        UserDialogs.Instance.Alert("Image Submission Failed", "Server Issue", "OK");
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;

                }

            }
        }

        /// <summary>
        /// Same upload and reply handling as SubmitPermitImage, taking a HUBPhotosModel.
        /// </summary>
        public async Task<bool> SubmitHubPermitImage(HUBPhotosModel photo)
        {
            using (var client = CreateUserClient("api/RequestModels/uploadImage"))
            {
                try
                {
                    var content = new StreamContent(new MemoryStream(photo.Content));
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "files",
                        FileName = photo.FileName
                    };

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                    var form = new MultipartFormDataContent();
                    form.Add(content);


                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, form).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }

                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        UserDialogs.Instance.Alert(message.ToString(), "Permit Sync Submit Issue", "OK");
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;

                }

            }
        }

        /// <summary>
        /// Same upload and reply handling as SubmitPermitImage, taking a LOTOPhotosModel.
        /// </summary>
        public async Task<bool> SubmitLotoPermitImage(LOTOPhotosModel photo)
        {
            using (var client = CreateUserClient("api/RequestModels/uploadImage"))

            {
                try
                {
                    var content = new StreamContent(new MemoryStream(photo.Content));
                    content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                    {
                        Name = "files",
                        FileName = photo.FileName
                    };

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                    var form = new MultipartFormDataContent();
                    form.Add(content);


                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, form).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }

                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        UserDialogs.Instance.Alert(message.ToString(), "Permit Sync Submit Issue", "OK");
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;

                }

            }
   

        }

        /// <summary>
        /// The id and remark travel in the path: id 42 with remark "no power" gives
        /// api/RequestModels/Cancel/42/no%20power. A null Remark makes the escape call throw before
        /// the try, so the task faults instead of returning false.
        /// </summary>
        public async Task<bool> CancelPermit(string Remark,int RequestId)
        {
            // The remark is escaped, so characters such as '/', '?' or '#' stay in the remark.
            using (var client = CreateUserClient("api/RequestModels/Cancel/"+RequestId+"/"+Uri.EscapeDataString(Remark)))
            {
                try
                {
               
                    // A null content sends a POST with no body, since everything the server gets
                    // is in the path.
                    HttpResponseMessage Result = await client.PostAsync(client.BaseAddress, null).ConfigureAwait(false);

                    if (Result.ReasonPhrase.Equals("OK"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        bool isSubmitted = (bool)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("isSuccess");


                        if (isSubmitted == false)
                        {
                            return false;
                        }
                        else if (isSubmitted == true)
                        {
                            return true;
                        }

                        else
                        {
                            return false;
                        }

                    }
                    else if (Result.ReasonPhrase.Equals("Bad Request"))
                    {
                        string errmsg = await Result.Content.ReadAsStringAsync();

                        var message = (string)((JObject)JsonConvert.DeserializeObject(errmsg)).GetValue("Message");
                        return false;
                    }

                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;

                }

            }
        }
    }
}

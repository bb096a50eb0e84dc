/*
 * Disposable login contract that trades a user name and password for a token model, registers a
 * Firebase token with its device type, and uploads engagement-time records.
 */
using MIMENIX.ModelClass;
using MIMENIX.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MIMENIX.Services.Login
{
    public interface ILoginService : IDisposable
    {
        Task<UserTokenModel> GetUserToken(string userName, string pass);
        Task<bool> GetFirebaseToken(string token,string deviceType);
        Task<bool> UpdateUserEnagmentTime(List<UserEnagmentTimeTable> userEnagment);
    }
}

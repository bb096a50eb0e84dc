/*
 * Disposable contract that asynchronously fetches the user's profile detail.
 */
using MIMENIX.ViewModel;
using System;
using System.Threading.Tasks;

namespace MIMENIX.Services
{
    public interface IUserProfileData : IDisposable
    {
        Task<UserProfileDetail> UserProfileDataList();
    }
}

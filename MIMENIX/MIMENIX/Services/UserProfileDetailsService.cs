using System.Threading.Tasks;
using MIMENIX.Services.BaseApi;
using MIMENIX.ViewModel;

namespace MIMENIX.Services
{
    public class UserProfileDetailsService : GetBaseApi, IUserProfileData
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// The signed-in user's profile, or null when it cannot be read.
        /// </summary>
        public Task<UserProfileDetail> UserProfileDataList()
        {
            return GetJsonAsync<UserProfileDetail>(CreateUserClient("api/Users/Profile"));
        }
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;
using MIMENIX.ModelClass;
using MIMENIX.Services.BaseApi;

namespace MIMENIX.Services.PermitService
{
    /// <summary>
    /// Downloads the signed-in user's permits, history, the latest app version and directory
    /// search results. Each call gives null when the reply cannot be read.
    /// </summary>
    public class PermitService : GetBaseApi, IPermitService
    {
        public void Dispose()
        {
        }

        public Task<List<PemirtTypeApiDetailsModel>> GetPermitListData()
        {
            return GetJsonAsync<List<PemirtTypeApiDetailsModel>>(CreateUserClient("api/RequestModels/GetPermitList"));
        }

        public Task<List<PemirtTypeApiDetailsModel>> GetPermitHistoryListData()
        {
            return GetJsonAsync<List<PemirtTypeApiDetailsModel>>(CreateUserClient("api/RequestModels/GetPermitHistory"));
        }

        public Task<AppVersionsModel> UpdateApp()
        {
            return GetJsonAsync<AppVersionsModel>(CreateUserClient("api/AppVersions/Latest"));
        }

        public Task<List<ADUser>> SearchADUser(string text)
        {
            return GetJsonAsync<List<ADUser>>(CreateUserClient("api/Users/SearchADUser/" + text));
        }
    }
}

/*
 * Disposable contract with one call, which asynchronously returns permit type details as a list of
 * models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MIMENIX.Models;
using MIMENIX.ModelClass;
using MIMENIX.ViewModels;
using MIMENIX.Services;
using System;

namespace MIMENIX.Services.PermitService
{
    public interface IPermitService : IDisposable
    {
        Task<List<PemirtTypeApiDetailsModel>> GetPermitListData();
    }
}

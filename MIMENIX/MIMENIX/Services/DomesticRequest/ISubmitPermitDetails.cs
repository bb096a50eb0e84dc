/*
 * Disposable contract that submits permit data asynchronously, returning a success flag.
 */
using MIMENIX.ModelClass;
using System;
using System.Threading.Tasks;

namespace MIMENIX.Services.DomesticRequest
{
    public interface ISubmitPermitDetails : IDisposable
    {
        Task<bool> SubmitPermitData(SubmitPemitModel submit);
    }
}

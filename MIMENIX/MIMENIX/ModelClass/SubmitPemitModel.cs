/*
 * Gathers the sections of a permit submission for one RequestID into a single object: TBT details
 * and photos, HUB lock employees, people present, lifting, HUB and LOTO photos, isolation
 * equipment and work-done details.
 */
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;
using System.Collections.Generic;

namespace MIMENIX.ModelClass
{
    public class SubmitPemitModel
    {
        public int RequestID { get; set; }
        /// <summary>
        /// Instructions starts empty rather than null, and IsSubmit starts false. Every list and
        /// nested model below starts null until assigned.
        /// </summary>
        public string Instructions { get; set; } = "";
        public bool IsSubmit { get; set; } = false;
        public TBTModel TBTModel { get; set; }
        public List<SubmitTBTPhotosModel> TBTPhotosModel { get; set; }
        public List<HUBLockEmployeeModel> HUBLockEmployeeModels { get; set; }
        public List<PersonPresentModel> PersonPresentModels { get; set; }
        public List<SubmitMaterialLiftingPhotosModel> MaterialLiftingPhotosModels { get; set; }
        public WorkDoneModel WorkDoneModel { get; set; }
        public List<IsolationEquipmentModel> IsolationEquipmentModels { get; set; }
        public List<SubmitHUBPhotosModel> HUBPhotos { get; set; }
        public List<SubmitLOTOPhotosModel> LOTOPhotos { get; set; }
    }
}

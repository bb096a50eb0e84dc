/*
 * Declares the per-section shapes that a permit submission is built from: HUB lock employees,
 * people present, TBT checks, work-done results, isolation equipment and four kinds of photo
 * reference. Each photo type carries only a file name, set through its single constructor, so it
 * must be created with a name in hand. The other types are plain property bags left at default
 * values.
 */
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;

namespace MIMENIX.ModelClass
{
    public class SubmitHUBLockEmployeeModel
    {
        public string EmployeeDetails { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// This is the only constructor and it takes the file name, so there is no parameterless form.
    /// The property stays settable afterwards.
    /// </summary>
    public class SubmitMaterialLiftingPhotosModel
    {
        public SubmitMaterialLiftingPhotosModel(string File_Name)
        {
            FileName = File_Name;
        }
        public string FileName { get; set; }
    }

    public class SubmitPersonPresentModel
    {
        public string EmployeeDetails { get; set; }
        public string EmployeeDescription { get; set; }
        public string AgencyName { get; set; }
        public bool Climbing { get; set; }
        public bool IsFenrario { get; set; }
    }

    /// <summary>
    /// Every boolean here defaults to false, so a TBT check that is never set cannot be told apart
    /// from one set to false.
    /// </summary>
    public class SubmitTBTModel
    {
        public int RequestID { get; set; }
        public string OtherIssue { get; set; }
        public bool HUBLock { get; set; }
        public bool IsolationNotRequired { get; set; }
        public string TBTHeld { get; set; }
        public bool ssra { get; set; }
        public bool swms { get; set; }
        public bool sov { get; set; }
        public bool oepl { get; set; }
        public bool trac { get; set; }
        public bool hw { get; set; }
        public bool cs { get; set; }
        public bool esl { get; set; }
        public bool pir { get; set; }
        public bool mh { get; set; }
        public bool pra { get; set; }
        public bool hk { get; set; }

    }

    /// <summary>
    /// Follows the same single-constructor pattern as the material-lifting photo. The file name
    /// stays null if null is passed.
    /// </summary>
    public class SubmitTBTPhotosModel
    {
        public SubmitTBTPhotosModel(string File_Name)
        {
            FileName = File_Name;
        }
        public string FileName { get; set; }

    }
    public class SubmitHUBPhotosModel
    {
        public SubmitHUBPhotosModel(string File_Name)
        {
            FileName = File_Name;
        }
        public string FileName { get; set; }

    }

    public class SubmitLOTOPhotosModel
    {
        public SubmitLOTOPhotosModel(string File_Name)
        {
            FileName = File_Name;
        }
        public string FileName { get; set; }

    }

    /// <summary>
    /// The four outcome flags are independent booleans, so nothing here stops more than one being
    /// true at once. WTG start and stop times are free text and are not parsed.
    /// </summary>
    public class SubmitWorkDoneModel
    {
        public string PermitAcceptedBy { get; set; }
        public string SAPOrderNo { get; set; }
        public string WTGStartTime { get; set; }
        public string WTGStopTime { get; set; }
        public string DetailsOfWorkDone { get; set; }
        public bool WorkSatCompleted { get; set; }
        public bool WorkAreaReleased { get; set; }
        public bool WorkNotFinished { get; set; }
        public bool WorkSuspended { get; set; }
        public string OtherReason { get; set; }

    }

    public class SubmitIsolationEquipmentModel
    {
        public string EquipmentName { get; set; }
        public string Description { get; set; }
        public string VerifiedBy { get; set; }
    }
}

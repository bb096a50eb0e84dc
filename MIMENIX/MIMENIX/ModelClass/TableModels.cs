/*
 * Defines the record shapes the app keeps in its local SQLite database through sqlite-net and the
 * bodies it exchanges with the server. Classes with a Table attribute name their table explicitly.
 * Each stored class has an auto-incremented local key that is separate from the server's own ID
 * field, so nothing here makes a server ID unique locally. The untagged classes carry login,
 * push-token and app-version messages. PemirtTypeApiDetailsModel bundles one permit with its
 * nested child records, and the view model splits it into separate tables.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using SQLite;
using MIMENIX_Web.Models;
using MIMENIX_Web.Model;

namespace MIMENIX.ModelClass
{
    /// <summary>
    /// Local copy of a hazard master entry. HazardsIndexing is the row key that SQLite assigns,
    /// while HazardID holds the server's identifier.
    /// </summary>
    [Table("Hazards")]
    public class Hazards
    {
        /// <summary>
        /// Leave this at 0 on a new object, because sqlite-net skips an AutoIncrement key on insert
        /// and writes the assigned row id back afterwards.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int HazardsIndexing { get; set; }
        public int HazardID { get; set; }
        public string HazardName { get; set; }
        /// <summary>
        /// This is an integer flag, unlike the bool IsActive on LoginModelClass, so comparisons
        /// must use a number and not true or false.
        /// </summary>
        public int IsActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public Hazards()
        { 
        }
    }
    /// <summary>
    /// Reply envelope of the version check. UpdateApp returns false when data is null, before it
    /// parses any version.
    /// </summary>
    public class AppVersionsModel
    {
        public AppVersionsModel()
        {
            
        }

        public string message { get; set; }
        public bool isSuccess { get; set; }
        public UpdateAppDetails data { get; set; }
    }
    /// <summary>
    /// Version record sent by the server. Its timestamps are strings, unlike the DateTime fields of
    /// the stored classes, so their format is whatever the reply contains.
    /// </summary>
    public class UpdateAppDetails
    {
        

        public int VersionID { get; set; }
        /// <summary>
        /// Parsed with Version.Parse by the Android update check, so it must be a dotted version
        /// such as "1.2.3" or the check quietly reports no update.
        /// </summary>
        public string VersionName { get; set; }
        /// <summary>
        /// UpdateApp never reads this field, and its iOS branch falls through to return false.
        /// </summary>
        public string IOSVersionName { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
        public string CreatedOn { get; set; }
        public string UpdatedOn { get; set; }
    }
    /// <summary>
    /// Has the same columns as LocationMasters but is stored in its own table under its own key
    /// name.
    /// </summary>
    [Table("AreaMasters")]
    public class AreaMasters
    {
        [PrimaryKey, AutoIncrement]
        public int AreaIndexing { get; set; }
        /// <summary>
        /// Server-side identifier, kept apart from the local AreaIndexing key.
        /// </summary>
        public int Id { get; set; }
       
        public string StateCode { get; set; }
        public string StateName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        public string SiteCode { get; set; }
        public string SiteName { get; set; }
        public string SAP_FUNC_LOC_CODE { get; set; }
    }
    /// <summary>
    /// Component work master rows, with the same layout as Hazards, IssuedWorks and
    /// JobDescriptions.
    /// </summary>
    [Table("ComponentWorks")]
    public class ComponentWorks
    {
        [PrimaryKey, AutoIncrement]
        public int ComponentIndexing { get; set; }
        public int ComponentWorkID { get; set; }
        public string ComponentWorkName { get; set; }
        public int IsActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }

    }
    /// <summary>
    /// Push registration body. The only constructor takes both values, so every instance is created
    /// with a token and a device type together.
    /// </summary>
    public class FirebaseTokenModel
    {
        public string Token { get; set; }
        public string DeviceType { get; set; }
        public FirebaseTokenModel(string Token, string DeviceType)
        {
            this.Token = Token;
            this.DeviceType = DeviceType;
        }
    }
    public class ADUser
    {
        public string MenuName { get; set; }
    }
    
    /// <summary>
    /// Photo row tied to a permit through RequestID. LOTOPhotosModel has an identical layout in its
    /// own table.
    /// </summary>
    [Table("HUBPhotosModel")]
    public class HUBPhotosModel : INotifyPropertyChanged
    {
        [PrimaryKey, AutoIncrement]
        public int PhotoIndexing { get; set; }
        public int PhotoID { get; set; }
        public int RequestID { get; set; }
        public string FileName { get; set; }
        public string ImagePathName { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Image bytes, which sqlite-net stores as a blob column, so the whole picture is held
        /// inside the row.
        /// </summary>
        public byte[] Content { get; set; }
        /// <summary>
        /// SaveMyPermitList sets this to true for every downloaded photo whose FileName is not
        /// null. A photo with a null FileName keeps the value it arrived with.
        /// </summary>
        public bool SyncedStatus { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

    }
    [Table("IssuedWorks")]
    public class IssuedWorks
    {
        [PrimaryKey, AutoIncrement]
        public int IssueIndexing { get; set; }
        public int IssuedWorkID { get; set; }
        public string IssuedWorkName { get; set; }
        public int IsActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }

    }
    [Table("JobDescriptions")]
    public class JobDescriptions
    {
        [PrimaryKey, AutoIncrement]
        public int JobDescriptionIndexing { get; set; }
        public int JobDescriptionID { get; set; }
        public string JobDescriptionName { get; set; }
        public int IsActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
    [Table("LocationMasters")]
    public class LocationMasters
    {
        [PrimaryKey, AutoIncrement]
        public int LocationIndexing { get; set; }
        public int Id { get; set; }
        public string StateCode { get; set; }
        public string StateName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        public string SiteCode { get; set; }
        public string SiteName { get; set; }
        public string SAP_FUNC_LOC_CODE { get; set; }
    }
    /// <summary>
    /// Details of the signed-in user. Because it has a key but no Table attribute, sqlite-net would
    /// name its table after the class. sqlite-net builds rows through the parameterless
    /// constructor.
    /// </summary>
    public class LoginModelClass
    {
        /// <summary>
        /// Local row key, distinct from the server's UserId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string EmailId { get; set; }
        public string Role { get; set; }
        public int RoleID { get; set; }
        public bool IsActive { get; set; }
        public string PhoneNo { get; set; }
        public string DomainId { get; set; }
        public LoginModelClass()
        { }
        /// <summary>
        /// Copies every argument straight onto the matching property, with no checks.
        /// </summary>
        public LoginModelClass(int UserId,string UserName,string EmailId,string Role,int RoleID,bool IsActive,string PhoneNo,string DomainId)
        {
            this.UserId = UserId;
            this.UserName = UserName;
            this.EmailId = EmailId;
            this.Role = Role;
            this.RoleID = RoleID;
            this.IsActive = IsActive;
            this.PhoneNo = PhoneNo;
            this.DomainId = DomainId;
        }
    }
    /// <summary>
    /// Login request body whose two values are set together through the constructor.
    /// </summary>
    public class LoginParamModelClass
    {

        public string DomainID { get; set; }
        public string Password { get; set; }
        public LoginParamModelClass(string DomainID, string Password)
        {
            this.DomainID = DomainID;
            this.Password = Password;
        }
    }
    [Table("LOTOPhotosModel")]
    public class LOTOPhotosModel : INotifyPropertyChanged
    {
        [PrimaryKey, AutoIncrement]
        public int PhotoIndexing { get; set; }
        public int PhotoID { get; set; }
        public int RequestID { get; set; }
        public string FileName { get; set; }
        public string ImagePathName { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public byte[] Content { get; set; }
        public bool SyncedStatus { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
    /// <summary>
    /// Permit type master rows, keyed locally by PermitIndexing.
    /// </summary>
    [Table("MasterPermitTypes")]
    public class MasterPermitTypes
    {
        [PrimaryKey, AutoIncrement]
        public int PermitIndexing { get; set; }
        public int PermitTypeID { get; set; }
        public string PermitTypeName { get; set; }
        public int IsActive { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
    }
    /// <summary>
    /// One permit as the server sends it, with its child records nested inside. SaveMyPermitList
    /// copies the scalar fields onto a PermitTypesTable row and saves each child list to its own
    /// table. SaveMyPermitHistoryList keeps only the scalar fields.
    /// </summary>
    public class PemirtTypeApiDetailsModel
    {
        /// <summary>
        /// Sets every date field to the device's local time. The two string fields get
        /// DateTime.ToString in the current culture, so each holds the full date and time, not a
        /// date or a time alone.
        /// </summary>
        public PemirtTypeApiDetailsModel()
        {
            RequestedTime = DateTime.Now.ToString();
            RequestedDate = DateTime.Now.ToString();
            CreatedOn = DateTime.Now;
            PermitStartDateTime = DateTime.Now;
            PermitExpiryStartDateTime = DateTime.Now;
            UpdatedDate = DateTime.Now;
        }
        public int RequestID { get; set; }
        public string PermitType { get; set; }
        public string JobDescription { get; set; }
        public string PermitApprover { get; set; }
        public string PermitNo { get; set; }
        public string Validity { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string RequestedTime { get; set; } 
        public string RequestedDate { get; set; } 
        public int ValidityDuration { get; set; }
        public string hazardDescription { get; set; }
        public string State { get; set; }
        public string Area { get; set; }
        public string MainSite { get; set; }
        public string Status { get; set; }
        public string IssuedWorks { get; set; }
        public string ComponentWorks { get; set; }
        public string Hazards { get; set; }
        public string FRPLadder { get; set; }
        public string OverHeadCables { get; set; }
        public string WinchOperation { get; set; }
        public string ToolBagAvl { get; set; }
        /// <summary>
        /// The six PPE flags are copied one to one onto the stored permit and history rows.
        /// </summary>
        public bool handProtectionPPE { get; set; }
        public bool arcProtectivePPE { get; set; }
        public bool kvGlovesPPE { get; set; }
        public bool earthRodPPE { get; set; }
        public bool safetyBeltPPE { get; set; }
        public bool eyeFacePPE { get; set; }
        public string PermitStartDate { get; set; }
        public string PermitStartTime { get; set; }
        public string PermitExpiryDate { get; set; }
        public string PermitExpiryTime { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; } 
        public DateTime PermitStartDateTime { get; set; } 
        public DateTime PermitExpiryStartDateTime { get; set; } 
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; } 
        public string CreatedByUser { get; set; }
        public string UpdatedByUser { get; set; }
        public string Instructions { get; set; }
        public string InstructionsToShow { get; set; }
        /// <summary>
        /// SaveMyPermitList loops over each of these lists with foreach, so a null list throws
        /// there. The catch then shows the failure toast, and the remaining records are skipped.
        /// </summary>
        public List<PersonPresentModel> PersonPresents { get; set; }
        public List<MaterialLiftingPhotosModel> MaterialLiftingPhotos { get; set; }
        public List<IsolationEquipmentModel> IsolationEquipment { get; set; }
        public List<HUBLockEmployeeModel> HUBLockEmployees { get; set; }
        /// <summary>
        /// WorkDone and TBTModelData are single objects that are saved as received, with no ID
        /// reset.
        /// </summary>
        public WorkDoneModel WorkDone { get; set; }
        public TBTModel TBTModelData { get; set; }
        public List<TBTPhotosModel> TBTPhotosModel { get; set; }
        public List<HUBPhotosModel> HUBPhotos { get; set; }
        public List<LOTOPhotosModel> LOTOPhotos { get; set; }
    }
}

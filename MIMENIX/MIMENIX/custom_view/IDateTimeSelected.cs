/*
 * Callbacks that receive a picked start or stop date-time as text.
 */
namespace MIMENIX.custom_view
{
    public interface IDateTimeSelected
    {     
        /// <summary>
        /// The stop dialog passes its value here as "dd-MM-yyyy HH:mm:ss".
        /// </summary>
        void OnStopDateTimeSelected(string dateTime);    
        void OnStartDateTimeSelected(string dateTime);
    }
}

/*
 * Reports whether the device has full internet access via Xamarin.Essentials, and can show a modal
 * alert saying the connection is disabled.
 */
using Acr.UserDialogs;
using System;
using Xamarin.Essentials;

namespace MIMENIX.Class
{
    public class ConnectionClass
    {
        public ConnectionClass() { }
        public bool CheckConnection()
        {
            try 
            { 
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception) { }
            // Reached only when reading the network state throws, so a failure counts as no
            // connection.
            return false;
        }
        public void ConnectionAlert()
        {
            UserDialogs.Instance.Alert("Internet connection is disable", "Connection", "OK");
        }
    }
}

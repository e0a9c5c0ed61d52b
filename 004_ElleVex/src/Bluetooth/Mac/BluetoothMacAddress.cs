/*
 * Strips colons from a MAC string, so A1:B2:C3:D4:E5:F6 becomes A1B2C3D4E5F6; null or empty input
 * comes back unchanged.
 */
using System;

namespace ElleVex.Bluetooth.Mac
{
    public class BluetoothMacAddress
    {
        public static string GetLeastSignificantBytes(string mac)
        {
            if(!string.IsNullOrEmpty(mac) && mac.Length > 0)
            {
                return mac.Replace(":", "");
            }
            return mac;
        }
    }
}

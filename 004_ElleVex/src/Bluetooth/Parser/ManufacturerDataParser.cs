/*
 * Decides from a JSON advertisement payload whether this phone should disconnect. It returns true
 * only when the payload's Mac equals mac exactly and it reports a connected peer in background.
 * Any exception while decoding, such as invalid JSON, gives false.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using ElleVex.Bluetooth.Model;

namespace ElleVex.Bluetooth.Parser
{
    public class ManufacturerDataParser
    {
        public static bool ShouldDisconnect(string mac, byte[] bytes)
        {
            try
            {
                ManufacturerInfo info = JsonConvert.DeserializeObject<ManufacturerInfo>(Encoding.ASCII.GetString(bytes));
                return !string.IsNullOrEmpty(mac) && mac.Equals(info.Mac) && info.Connection && info.IsBackground;
            }
            catch (Exception e)
            {
                //continue if bytes are not convertable
            }

            return false;
        }
    }
}

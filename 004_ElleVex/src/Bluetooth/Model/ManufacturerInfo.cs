/*
 * Holds the state one phone advertises about its link to the device and converts it to and from
 * two text forms: a comma-separated string sent as manufacturer data and a GUID-shaped service
 * UUID string. ScanBleManager builds instances to advertise and parses scanned ones back. It then
 * compares them with Equals so it acts only on changes.
 */
using System;
using System.Text;
using ElleVex.Utils;

namespace ElleVex.Bluetooth.Model
{
    public class ManufacturerInfo
    {
        /// <summary>
        /// A first service-UUID group equal to this value makes CreateFromUUIDString return null.
        /// </summary>
        public const string BAD_PATTERN = "00008888";

        public bool IsBackground { get; set; }
        public bool Connection { get; set; }
        public string Mac { get; set; }
        public bool ShouldDisconnect { get; set; }

        public string ServiceUUID { get; set; }
        public string UUID { get; set;}

        /// <summary>
        /// Set by ScanBleManager once the info has been handled; it is not part of Equals or of
        /// either text form.
        /// </summary>
        public bool IsUserInformed { get; set; }

        public bool IsMonitoringModeOn { get; set; }

        /// <summary>
        /// Returns the ASCII bytes of GetString; any exception there, such as a null Mac or UUID,
        /// gives null.
        /// </summary>
        public byte[] GetBytes()
        {
            try
            {
                string s = GetString();
                return System.Text.Encoding.ASCII.GetBytes(s);
            }
            catch (Exception e)
            {
                //continue if bytes are not convertable
            }
            return null;
        }


        /// <summary>
        /// Example: Mac A1:B2:C3:D4, Connection true, the other flags false and UUID 9f3e0a7b give
        /// A1B2C3D4,1,0,0,0,9f3e. Only the first four id characters are sent, so UUID needs at
        /// least four.
        /// </summary>
        public string GetString()
        {
            string s = Mac.Replace(":", "");
            return s + "," + (Connection ? 1 : 0) + "," + (IsBackground? 1 : 0) + "," + (ShouldDisconnect ? 1 : 0) + "," + (IsMonitoringModeOn ? 1 : 0) + "," + UUID.Substring(0, 4);
        }

        /// <summary>
        /// Uses the first 8 Mac characters and one 4-character group per flag, and appends UUID to
        /// the last group. Mac A1B2C3D4, Connection true, the others false and UUID 9f3e0a7b give
        /// A1B2C3D4-1000-0000-0000-00009f3e0a7b. Returns null without a Mac.
        /// </summary>
        public string PrepareServiceUUIDFromManucatrurerInfo()
        {
            if (!string.IsNullOrEmpty(Mac))
            {
                string mac = Mac.Substring(0, 8);
                return mac + "-" + GetStringFromBool(Connection) + "-" + GetStringFromBool(IsBackground) +
                       "-" + GetStringFromBool(ShouldDisconnect) + "-" + GetStringFromBool(IsMonitoringModeOn) +
                       UUID;
            }

            return null;
        }

        private string GetStringFromBool(bool val)
        {
            if (val)
            {
                return "1000";
            }
            else
            {
                return "0000";
            }
        }

        /// <summary>
        /// Reverses GetString. It needs exactly six comma-separated fields and treats a flag as set
        /// only when it parses to 1; a non-numeric flag throws FormatException.
        /// </summary>
        public static ManufacturerInfo CreateFromString(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                string[] strings = s.Split(',');
                if (strings != null && strings.Length == 6)
                {
                    return new ManufacturerInfo()
                    {
                        Mac = strings[0].ToUpper(),
                        Connection = int.Parse(strings[1]) == 1 ? true : false,
                        IsBackground = int.Parse(strings[2]) == 1 ? true : false,
                        ShouldDisconnect = int.Parse(strings[3]) == 1 ? true : false,
                        IsMonitoringModeOn = int.Parse(strings[4]) == 1 ? true : false,
                        UUID = strings[5]
                };
                }
            }

            return null;
        }

        /// <summary>
        /// Reverses PrepareServiceUUIDFromManucatrurerInfo. It needs five hyphen groups, reads each
        /// flag from its group's first character, and takes the id from the last group after its
        /// 4-character flag, so ...-00009f3e0a7b yields id 9f3e0a7b.
        /// </summary>
        public static ManufacturerInfo CreateFromUUIDString(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                string[] strings = s.Split('-');
                if (strings != null && strings.Length == 5 && !strings[0].Equals(BAD_PATTERN))
                {
                    return new ManufacturerInfo()
                    {
                        Mac = strings[0].ToUpper(),
                        Connection = int.Parse(strings[1].ToCharArray()[0].ToString()) == 1 ? true : false,
                        IsBackground = int.Parse(strings[2].ToCharArray()[0].ToString()) == 1 ? true : false,
                        ShouldDisconnect = int.Parse(strings[3].ToCharArray()[0].ToString()) == 1 ? true : false,
                        IsMonitoringModeOn = int.Parse(strings[4].ToCharArray()[0].ToString()) == 1 ? true : false,
                        UUID = strings[4].Substring(4, strings[4].Length-4)
                    };
                }
            }

            return null;
        }
        /// <summary>
        /// Inserts colons after each hex pair, so A1B2C3D4E5F6 becomes A1:B2:C3:D4:E5:F6. Input
        /// that already contains a colon is only uppercased, and input shorter than ten characters
        /// makes Insert throw.
        /// </summary>
        public static string CompleteMacAddress(string mac)
        {
            if (string.IsNullOrEmpty(mac))
            {
                return mac;
            }
            else if (mac.Contains(":"))
            {
                return mac.ToUpper();
            }
            else
            {
                string s = mac;
                for (int i = 2; i < 15; i += 3)
                {
                    s = s.Insert(i, ":");
                }
                return s;
            }
        }

        public override string ToString()
        {
            return "IsBackground: " + IsBackground + " Connection: " + Connection + " Mac: " + Mac +
                   " ShouldDisconnect: " + ShouldDisconnect + " ServiceUUID: " + ServiceUUID + " UUID: " + UUID + " IsUserInformed: " + IsUserInformed + " IsMonitoringModeOn: " + IsMonitoringModeOn;
        }

        /// <summary>
        /// Ids match when either contains the other, so a 4-character id from the comma form equals
        /// the 8-character id it came from; IsUserInformed is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is ManufacturerInfo)
            {
                ManufacturerInfo info = obj as ManufacturerInfo;

                if (info != null)
                {
                    return (info.IsMonitoringModeOn == IsMonitoringModeOn) && (info.Connection == Connection) && info.IsBackground == IsBackground && info.Mac.Equals(Mac) && 
                        info.ShouldDisconnect == ShouldDisconnect && (UUID.Contains(info.UUID) || info.UUID.Contains(UUID)) && CheckServices(info);
                }
            }

            return false;
        }

        /// <summary>
        /// Two null service UUIDs count as equal; one null and one set do not.
        /// </summary>
        private bool CheckServices(ManufacturerInfo info)
        {
            if (ServiceUUID != null && info.ServiceUUID != null)
            {
                return ServiceUUID.Equals(info.ServiceUUID);
            }

            return ServiceUUID == null && info.ServiceUUID == null;
        }

        /// <summary>
        /// Returns the informed flag, or false for null.
        /// </summary>
        public static bool IsNullOrInformed(ManufacturerInfo manufacturerInfo)
        {
            if (manufacturerInfo != null)
            {
                return manufacturerInfo.IsUserInformed;
            }

            return false;
        }

    }
}

/*
 * Turns a MAC into a short code that changes with the local date and checks received codes against
 * it. EncryptMac XORs the MAC's bytes with the ASCII bytes of the current MMddy date string and
 * keeps the first eight hex digits. CheckMac builds the same code for today and, during the first
 * and last hour of the day, for the neighbouring day, so phones whose clocks fall either side of
 * midnight still match.
 */
using System;
using System.Globalization;
using ElleVex.Bluetooth.Mac;
using ElleVex.Bluetooth.Model;

namespace ElleVex.Utils
{
    public class LanteVexHashGenerator
    {
        public static bool CompareStrings(string mac, string stringToCompare)
        {
            if (!string.IsNullOrEmpty(stringToCompare))
            {
                if (!string.IsNullOrEmpty(mac))
                {
                    
                }
            }

            return false;
        }

        /// <summary>
        /// Null or empty input gives null. Otherwise the result depends on the local date, so a
        /// stored code goes stale when the day changes.
        /// </summary>
        public static string EncryptMac(string stringToEncrypt)
        {
            if (!string.IsNullOrEmpty(stringToEncrypt))
            {
                return XorString(stringToEncrypt, GetActualDate());
            }
            return null;
        }

        /// <summary>
        /// mac is the colon-free original and macFromInfo is the received code, compared exactly,
        /// including case.
        /// </summary>
        public static bool CheckMac(string macFromInfo, string mac)
        {
            if (!string.IsNullOrEmpty(mac))
            {
                string[] preparedArray = PrepareDatas(mac);
                if (preparedArray != null)
                {
                    foreach (string s in preparedArray)
                    {
                        if (!string.IsNullOrEmpty(s) && s.Equals(macFromInfo))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static string DecryptMac(string stringToDecrypt)
        {

            if (!string.IsNullOrEmpty(stringToDecrypt))
            {
                
            }
            return null;
        }

        /// <summary>
        /// The hex digits are parsed into a ulong, and its BitConverter bytes are XORed pairwise
        /// with the date bytes. The result is written as uppercase two-digit hex and cut to the
        /// first 8 digits, which is four bytes. A null or empty date gives null, which PrepareDatas
        /// relies on; non-hex input makes ulong.Parse throw.
        /// </summary>
        static string XorString(string mac, string date)
        {
            string mac2 = BluetoothMacAddress.GetLeastSignificantBytes(mac);

            if (!string.IsNullOrEmpty(mac2) && !string.IsNullOrEmpty(date))
            {
                byte[] macBytes = BitConverter.GetBytes(ulong.Parse(mac2, NumberStyles.HexNumber));
                byte[] dateBytes = System.Text.Encoding.ASCII.GetBytes(date);
                if (macBytes.Length != 0 && dateBytes.Length != 0 && dateBytes.Length < macBytes.Length)
                {
                    byte[] resultBytes = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        resultBytes[i] = (byte)(macBytes[i] ^ dateBytes[i]);
                    }


                    string s = "";
                    if (resultBytes != null)
                    {
                        foreach (byte resultByte in resultBytes)
                        {
                            s += resultByte.ToString("X2");
                        }

                        if (!string.IsNullOrEmpty(s))
                        {
                            return s.ToUpper().Substring(0, 8);
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Slot 1 stays null outside hours 0 and 23; XorString then returns null for it, and
        /// CheckMac skips it.
        /// </summary>
        static string[] PrepareDatas(string mac)
        {
            string[] preparedDatas = new string[2];
            preparedDatas[0] = GetActualDate();

            if(DateTime.Now.Hour == 0)
            {
                preparedDatas[1] = DateTime.Now.AddDays(-1).ToString("MMddy");
            }

            if (DateTime.Now.Hour == 23)
            {
                preparedDatas[1] = DateTime.Now.AddDays(1).ToString("MMddy");
            }

            for(int i = 0; i < preparedDatas.Length; i++)
            {
                preparedDatas[i] = XorString(mac, preparedDatas[i]);
            }


            return preparedDatas;
        }

        /// <summary>
        /// The custom format MMddy gives a two-digit month, a two-digit day, then the year modulo
        /// 100 without a leading zero.
        /// </summary>
        static string GetActualDate()
        {
          return DateTime.Now.ToString("MMddy");
        }
    }
}

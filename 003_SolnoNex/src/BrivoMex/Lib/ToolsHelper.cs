/*
 * Small standalone helpers that read a stream into text or bytes, print bytes as hex, turn a time
 * into Unix seconds and name the phone; they share no state and can be called in any order.
 */
using System;
using System.IO;
using System.Text;
using Android.OS;

namespace BrivoMex.Lib
{
    public static class ToolsHelper
    {
        public static string ReadStreamToString(Stream stream)
        {
            // Disposing the reader also closes the stream that was passed in, so callers cannot
            // read it again afterwards.
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] ReadStreamToByte(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                // The source stream is disposed here as well, once its bytes are copied, so the
                // caller must not use it again.
                stream.Dispose();
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Hex text, two digits a byte: { 0x02, 0xA0 } gives "02a0".
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        public static long ToUnixTime(DateTime date)
        {
            // The cast truncates toward zero, so a time 1.9 seconds past the epoch gives 1.
            return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The phone's name: manufacturer and model, the model alone when it already names the
        /// maker.
        /// </summary>
        public static string GetDeviceName()
        {
            string manufacturer = Build.Manufacturer;
            string model = Build.Model;
            // Case is ignored here: maker "acme" with model "ACME X1" gives "ACME X1", not "acme
            // ACME X1".
            if (model.StartsWith(manufacturer, StringComparison.OrdinalIgnoreCase))
            {
                return model;
            }
            return manufacturer + " " + model;
        }
    }
}

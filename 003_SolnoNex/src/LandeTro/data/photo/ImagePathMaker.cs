/*
 * Prepares where a new photo goes: a named folder under the public Pictures directory, created if
 * absent, plus a timestamp prefix and a .jpg suffix, bundled in MyDirectorySpecs for the caller to
 * build the file.
 */
using Java.IO;
using System;

namespace LandeTro.data.photo
{
    class ImagePathMaker
    {
        public static readonly String JPG_FILE = ".jpg";

        public static MyDirectorySpecs MakeTmpPhotoPath(string name)
        {
            File directory = null;

            // Fourteen digits, precise only to the second.
            string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            try
            {
                directory = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), name);

                if (!directory.Exists())
                {
                    directory.Mkdirs();
                }
            }
            catch (Exception e)
            {
                // A failure is only logged; the specs are still returned, with a null directory if
                // the File could not be built.
                System.Console.WriteLine("ERROR: " + e.Message);
            }

            return new MyDirectorySpecs(timestamp, JPG_FILE, directory);
        }
    }

    public class MyDirectorySpecs
    {
        public String Prefix { get; set; }
        public String Suffix { get; set; }
        public File Directory { get; set; }

        public MyDirectorySpecs(string prefix, string suffix, File directory)
        {
            Prefix = prefix;
            Suffix = suffix;
            Directory = directory;
        }
    }
}

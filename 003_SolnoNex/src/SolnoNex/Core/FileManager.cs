/*
 * Writes bitmaps as full-quality JPEG files on disk, can register those files with the media
 * scanner, and reads emoji images from app assets chosen by the device language. The static
 * currentFile is the shared target. CreateImageFile makes a new path and records it there. The
 * save methods reuse it while it is set, so repeated saves overwrite one file until a new one is
 * created. SaveImageFromBytes builds a result holding only a bitmap, which SaveBitmapToFile then
 * writes to a new file and completes with its path and Uri.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Provider;

using SolnoNex.CustomToast;

using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace SolnoNex.Core
{
    public class FileManager
    {
        /// <summary>
        /// Fallback language folder, used when the assets hold no emoji folder for the device
        /// language.
        /// </summary>
        private const string EN = "en";

        public static List<string> paths = new List<string>();
        /// <summary>
        /// Name part inserted upper-cased into every new image file name; it must be set before
        /// CreateImageFile, since a null value makes that method fail.
        /// </summary>
        public static string PathName;
        /// <summary>
        /// The file the save methods write to while set; only CreateImageFile sets it, and
        /// RemoveCurrentFile does not clear it.
        /// </summary>
        public static File currentFile = null;
        /// <summary>
        /// True once InsertPictureIntoGallery has sent the current file to the media scanner; set
        /// back to false whenever CreateImageFile makes a new file.
        /// </summary>
        public static bool inGallery = false;

        /// <summary>
        /// Carries a bitmap together with the file path and Uri it was written to; each field stays
        /// null until a save fills it.
        /// </summary>
        public class SaveImageResult
        {
            public Bitmap Bitmap { get; set; }
            public Uri Uri { get; set; }
            public string FilePath { get; set; }

            public SaveImageResult()
            {

            }

            public SaveImageResult(Bitmap bitmap, Uri uri)
            {
                Bitmap = bitmap;
                Uri = uri;
            }
        }

        /// <summary>
        /// Callback that MediaScannerConnection.ScanFile requires; the scan's completion is
        /// ignored.
        /// </summary>
        public class MyMediaScanCompleteListener : Java.Lang.Object, MediaScannerConnection.IOnScanCompletedListener
        {
            public void OnScanCompleted(string path, Uri uri)
            {
            }
        }

        /// <summary>
        /// Builds the name from the temp photo path parts and makes it the current file. For
        /// example, PathName "abc" gives Directory/Prefix_ABC followed by Suffix. Only a path
        /// object is formed; the file itself appears when a save opens a stream on it. Any
        /// exception is logged and null is returned, leaving currentFile as it was.
        /// </summary>
        public static File CreateImageFile()
        {
            File photoFile = null;
            try
            {
                var photoPath = LandeTro.data.photo.ImagePathMaker.MakeTmpPhotoPath(PathName);
                photoFile = new File(photoPath.Directory + "/" + photoPath.Prefix + "_" + PathName.ToUpper() + photoPath.Suffix);

                currentFile = photoFile;
                inGallery = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("File creating exception: message: " + e.Message + " stackTrace: " + e.StackTrace);
            }
            return photoFile;
        }

        /// <summary>
        /// Writes to the current file, creating one if none is set, hands it to the media scanner
        /// and returns its path. The toast is posted to the UI thread, so this can run on a worker
        /// thread.
        /// </summary>
        public static string SaveBitmapIntoGallery(Activity activity, Bitmap bmp, bool showToast)
        {
            File photoFile = currentFile;
            if (currentFile == null)
            {
                photoFile = CreateImageFile();
            }

            // FileMode.Create truncates, so a reused current file is replaced whole rather than
            // partly overwritten.
            FileStream fOut = new FileStream(photoFile.Path, FileMode.Create);
            bmp.Compress(Bitmap.CompressFormat.Jpeg, 100, fOut);
            fOut.Close();

            string imagePath = InsertPictureIntoGallery(activity, photoFile);

            activity.RunOnUiThread(() =>
            {
                if (showToast)
                {
                    ToastMaker.MakeToast(activity, Resource.String.PhotoSaved);
                }
            });

            return imagePath;
        }

        /// <summary>
        /// Same write as SaveBitmapIntoGallery, but without the media scan or toast; returns the
        /// absolute path.
        /// </summary>
        public static string SaveBitmap(Activity activity, Bitmap bmp, bool showToast)
        {
            File photoFile = currentFile;
            if (currentFile == null)
            {
                photoFile = CreateImageFile();
            }

            FileStream fOut = new FileStream(photoFile.Path, FileMode.Create);
            bmp.Compress(Bitmap.CompressFormat.Jpeg, 100, fOut);
            fOut.Close();
            return photoFile.AbsolutePath;
        }

        /// <summary>
        /// Runs the write on a thread pool task; the result holds FilePath and a file Uri but
        /// leaves Bitmap null.
        /// </summary>
        public static async System.Threading.Tasks.Task<SaveImageResult> SaveBitmapForEdit(Bitmap bmp)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                File photoFile = currentFile;
                if (currentFile == null)
                {
                    photoFile = CreateImageFile();
                }

                FileStream fOut = new FileStream(photoFile.Path, FileMode.Create);
                bmp.Compress(Bitmap.CompressFormat.Jpeg, 100, fOut);
                fOut.Close();

                return new SaveImageResult()
                {
                    FilePath = photoFile.AbsolutePath,
                    Uri = Uri.FromFile(photoFile)
                };
            });
        }

        /// <summary>
        /// Reuses saveImageResult.FilePath when it is set, overwriting that file. Otherwise it
        /// creates a new current file and stores its path and Uri in the result. Bitmap must be
        /// set, since it is the image written.
        /// </summary>
        public static async System.Threading.Tasks.Task<SaveImageResult> SaveBitmapToFile(SaveImageResult saveImageResult)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                string path = null;

                if (saveImageResult.FilePath != null)
                {
                    path = saveImageResult.FilePath;
                }
                else
                {
                    path = CreateImageFile().AbsolutePath;
                }

                if (saveImageResult.FilePath == null)
                {
                    saveImageResult.FilePath = path;

                    Uri uri = Uri.FromFile(new File(path));
                    if (uri != null)
                    {
                        string uriPath = uri.ToString();
                        if (!uriPath.Contains("file:///"))
                        {
                            uri = Uri.Parse("file:///" + uriPath);
                        }
                    }

                    saveImageResult.Uri = uri;
                }

                FileStream fOut = new FileStream(path, FileMode.Create);
                saveImageResult.Bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, fOut);
                fOut.Close();
                return saveImageResult;
            });

        }

        /// <summary>
        /// Always creates a new file, which also replaces currentFile, and returns it after
        /// writing.
        /// </summary>
        public static File SaveBitmapAndGetFile(Activity activity, Bitmap bmp, bool showToast)
        {
            File photoFile = CreateImageFile();
            FileStream fOut = new FileStream(photoFile.Path, FileMode.OpenOrCreate);
            bmp.Compress(Bitmap.CompressFormat.Jpeg, 100, fOut);
            fOut.Close();
            return photoFile;
        }

        /// <summary>
        /// Announces the file twice: by the scan broadcast and by MediaScannerConnection with the
        /// JPEG MIME type. inGallery is set only when both calls return without throwing. Any
        /// exception is swallowed, and the path is returned either way.
        /// </summary>
        public static string InsertPictureIntoGallery(Activity activity, File file)
        {
            try
            {

                Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                mediaScanIntent.SetData(Uri.FromFile(file));
                activity.SendBroadcast(mediaScanIntent);

                MediaScannerConnection.ScanFile(activity, new string[] { file.Path }, new string[] { "image/jpeg" }, new MyMediaScanCompleteListener());

                inGallery = true;
            }
            catch (Exception)
            {
            }

            return file.Path;
        }

        /// <summary>
        /// Lists asset names under emoji/&lt;language&gt;/png followed directly by directory, so
        /// directory needs its own leading separator. For example, "/smile" gives
        /// emoji/en/png/smile. Only names containing ".png" are kept, and they are returned sorted.
        /// </summary>
        public static List<string> GetEmojiList(Context context, string directory)
        {
            List<string> resultList = new List<string>();

            var list = context.Assets.List("emoji/" + GetLanguageForEmoticons(context) + "/png" + directory);
            foreach (var f in list)
            {
                if (f.Contains(".png"))
                {
                    resultList.Add(f);
                }

            }

            resultList.Sort();

            return resultList;
        }

        /// <summary>
        /// Takes the first two letters of the lower-cased locale, so "pl_PL" gives "pl". Falls back
        /// to "en" when the emoji folder has no subfolder of that name.
        /// </summary>
        private static string GetLanguageForEmoticons(Context context)
        {
            string language = context.Resources.Configuration.Locale.ToString().ToLower().Substring(0, 2);

            if (!new List<string>(context.Assets.List("emoji")).Contains(language))
            {
                language = EN;
            }

            return language;
        }

        public static void PrintList(List<string> list)
        {
            Console.WriteLine("lista: ");
            foreach (string s in list)
            {
                Console.WriteLine("Element listy: " + s);
            }
        }

        /// <summary>
        /// Decodes the bytes with default options into a result with no path or Uri, ready for
        /// SaveBitmapToFile to write to a new file; if decoding fails, Bitmap is left null.
        /// </summary>
        public static SaveImageResult SaveImageFromBytes(Activity activity, byte[] bytes)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();

            Bitmap bmp = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, options);
            SaveImageResult result = new SaveImageResult(bmp, null);
            return result;
        }

        /// <summary>
        /// Opens emoji/&lt;language&gt;/png + directory + "/" + name, the same folder GetEmojiList
        /// reads. A missing or unreadable asset yields null, and the stream is disposed once the
        /// drawable is built.
        /// </summary>
        public static Drawable LoadDrawableFromAsset(Context context, string directory, string name)
        {
            try
            {
                using (Stream ims = context.Assets.Open("emoji/" + GetLanguageForEmoticons(context) + "/png" + directory + "/" + name))
                {
                    Drawable drawable = Drawable.CreateFromStream(ims, null);
                    return drawable;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes the file on disk if one is current, ignoring errors. currentFile still refers to
        /// that path afterwards, so the next save writes a file there again.
        /// </summary>
        public static void RemoveCurrentFile()
        {
            if (currentFile != null)
            {
                try
                {
                    currentFile.Delete();
                }
                catch (Exception)
                {

                }
            }
        }
    }
}

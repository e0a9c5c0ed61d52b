using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using SolnoNex.Dialog.Implementation;
using System.Threading.Tasks;

namespace SolnoNex.Core
{
    /// <summary>
    /// Static helper that routes camera and gallery requests into PhotoActivity and keeps the path
    /// of the last picked or saved photo in a shared static field for sharing.
    /// </summary>
    class PhotoManager
    {
        /// <summary>
        /// Request codes passed to StartActivityForResult; the host activity's OnActivityResult
        /// must forward here so these values can be matched.
        /// </summary>
        public static readonly int OPEN_CAMERA_REQUEST_CODE = 2;
        public static readonly int OPEN_GALLERY_REQUEST_CODE = 1;
        private static readonly string IMAGE_INTENT_CONTENT = "image/jpg";
        private static readonly string IMAGE_GALLERY_INTENT_CONTENT = "image/jpeg";
        /// <summary>
        /// Passed to RequestPermissions; the host activity's permission callback is expected to
        /// call OnRequestPermissionsResult below.
        /// </summary>
        public static readonly int CAMERA_REQUEST_PERMISSION_CODE = 1;

        /// <summary>
        /// Shared state: it is set by a gallery pick (as a content URI string) and by each save,
        /// and read by SharePhoto when savedChanges is true, so an earlier pick or save must have
        /// set it.
        /// </summary>
        private static string currentPhotoPath;

        /// <summary>
        /// Does not open the camera directly; the permission check decides whether PhotoActivity
        /// starts now or after the user answers.
        /// </summary>
        public static void StartCamera(Activity activity)
        {
            RequestCameraPermission(activity);
        }

        public static void RequestCameraPermission(Android.App.Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                // Runtime permissions exist from API 23; earlier versions grant them at install
                // time, so PhotoActivity can start at once.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    //if camera permission is granted
                    if (MainServicesActivity.CheckPermissionIsGranted(activity, PhotoActivity.PermissionsToGrant))
                    {
                        StartPhotoActivity(activity);
                    }
                    else
                    {
                        // ask for permission
                        activity.RequestPermissions(PhotoActivity.PermissionsToGrant, CAMERA_REQUEST_PERMISSION_CODE);                        
                    }
                }
                else
                {
                    //if you are using android 5 or lower there is no permissions please start Photo_Activity
                    StartPhotoActivity(activity);
                }
            });
        }

        /// <summary>
        /// On grant, it hides any earlier denial dialog and opens PhotoActivity; on denial, it
        /// reuses or creates the single dialog held by MainViewActivity.Current and shows it.
        /// </summary>
        public static void OnRequestPermissionsResult(Activity activity)
        {
            if (MainServicesActivity.CheckPermissionIsGranted(activity, PhotoActivity.PermissionsToGrant))
            {
                if (MainViewActivity.Current.NoCameraStoragePermissionDialog != null)
                {
                    MainViewActivity.Current.NoCameraStoragePermissionDialog.Hide();
                }
                //if camera permission is granted please start Photo_Activity
                StartPhotoActivity(activity);
            }
            else
            {
                //if MainViewActivity.Current doesn't have dialog instance, create new one
                if (MainViewActivity.Current.NoCameraStoragePermissionDialog == null)
                {
                    MainViewActivity.Current.NoCameraStoragePermissionDialog = new NoPermissionDialog(NoPermissionDialogType.CameraStorage);
                }

                // ShouldShowRequestPermissionRationale returns false once the user has chosen not
                // to be asked again, so the dialog is told to send the user to the settings screen
                // instead.
                MainViewActivity.Current.NoCameraStoragePermissionDialog.ShouldGoToOptionsScreen = 
                    !MainViewActivity.Current.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.Camera);

                // The storage flag is set when either the read or the write permission would show
                // no rationale.
                MainViewActivity.Current.NoCameraStoragePermissionDialog.StorageShouldGoToOptionsScreen =
                    !MainViewActivity.Current.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.ReadExternalStorage) ||
                    !MainViewActivity.Current.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.WriteExternalStorage);

                MainViewActivity.Current.NoCameraStoragePermissionDialog.Enabled = true;

                MainViewActivity.Current.NoCameraStoragePermissionDialog.Show();
            }
        }

        public static void GoToGallery(Activity activity)
        {
            // The picked image comes back in data.Data through OnActivityResult with
            // OPEN_GALLERY_REQUEST_CODE.
            Intent mIntent = new Intent(Intent.ActionGetContent);

            mIntent.SetType(IMAGE_GALLERY_INTENT_CONTENT);
            activity.StartActivityForResult(Intent.CreateChooser(mIntent, "Select Image"), OPEN_GALLERY_REQUEST_CODE);
        }

        public static void OnActivityResult(Activity activity, int requestCode, Result resultCode, Intent data)
        {
            // Cancelled or failed results are ignored, and each request code leads to at most one
            // branch.
            if(requestCode == OPEN_CAMERA_REQUEST_CODE && resultCode == Result.Ok)
                StartPhotoActivity(activity);
            if (requestCode == OPEN_GALLERY_REQUEST_CODE && resultCode == Result.Ok)
                StartPhotoActivityFromGallery(activity, data);
        }

        private static void StartPhotoActivity(Activity activity)
        {
            Intent intent = new Intent(activity, typeof(PhotoActivity));
            // The action tells PhotoActivity whether to open the camera or load a picked image.
            intent.SetAction(PhotoActivity.ACTION_PHOTO);
            activity.StartActivity(intent);
        }

        private static void StartPhotoActivityFromGallery(Activity activty, Intent data)
        {
            Intent intent = new Intent(activty, typeof(PhotoActivity));
            intent.SetAction(PhotoActivity.ACTION_PHOTO_FROM_GALLERY);
            intent.PutExtra(PhotoActivity.EXTRA_PHOTO_BUNDLE, ((Java.Lang.Object)(data.Data)).ToString());
            // The picked URI is also stored so that SharePhoto can reuse it when the photo needs
            // no new save.
            currentPhotoPath = ((Java.Lang.Object)(data.Data)).ToString();
            activty.StartActivity(intent);
        }

        private static void AddPictureToGallery(Activity activity)
        {
        }

        public static void SharePhoto(Activity activity, bool isPictureFromGallery, Bitmap bitmap, bool savedChanges)
        {
            // Unsaved edits are written out first, and the new file's path replaces the stored
            // path.
            if (!savedChanges)
            {
                currentPhotoPath = FileManager.SaveBitmapIntoGallery(activity, bitmap, false);
            }

            Intent shareIntent = new Intent();
            shareIntent.SetAction(Intent.ActionSend);
            // Below API 23 the stored string is parsed as a URI. From API 23 it is wrapped through
            // FileProvider, which needs a real file path and an authority that matches a provider
            // declared in the manifest.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(currentPhotoPath));
            }
            else
            {
                shareIntent.PutExtra(Intent.ExtraStream, 
                    FileProvider.GetUriForFile(activity.ApplicationContext, "com.lantevex.SolnoNex.provider", new Java.IO.File(currentPhotoPath)));
            }
            shareIntent.SetType(IMAGE_INTENT_CONTENT);
            activity.StartActivity(Intent.CreateChooser(shareIntent, activity.GetString(Resource.String.share_file_action_name)));
        }

        public static void SaveImageAfterEdit(Activity activity, Bitmap bmp)
        {
            currentPhotoPath = FileManager.SaveBitmapIntoGallery(activity, bmp, true);

            AddPictureToGallery(activity);
            // The bitmap is recycled after saving, so callers must not use bmp afterwards.
            bmp.Recycle();

        }

        public static Task<FileManager.SaveImageResult> SaveFileInBytesFromCameraAndGetBitmap(Activity activity, byte[] bytes)
        {
            // The save runs on the thread pool so the calling thread isn't blocked while the bytes
            // are written.
            return Task.Run(() => FileManager.SaveImageFromBytes(activity, bytes));
        }
    }
}

/*
 * Asks for the app's permissions when MainServicesActivity reports them not granted, working on
 * the current MainViewActivity's UI thread; nothing happens when no activity is current.
 */
using Android.OS;

using SolnoNex.Core;

namespace SolnoNex.MyPermission
{
    public class LocalizationPermission
    {
        public static void CheckPermission()
        {
            if (!MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current))
            {
                MainViewActivity.Current?.RunOnUiThread(() =>
                {
                    // Runtime permission calls exist only from API 23 on; below that nothing is
                    // requested.
                    if ((int)Build.VERSION.SdkInt >= 23)
                    {
                        bool granted = true;

                        foreach (string permission in MainServicesActivity.GetPermissionListToGrand())
                        {
                            if (MainViewActivity.Current.CheckSelfPermission(permission) != Android.Content.PM.Permission.Granted)
                            {
                                granted = false;
                            }
                            MainViewActivity.Current.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation);
                            MainViewActivity.Current.ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessCoarseLocation);
                        }
                        // Requests the whole list, with request code 0, when any single permission
                        // in it is missing.
                        if (!granted)
                        {
                            MainViewActivity.Current.RequestPermissions(MainServicesActivity.GetPermissionListToGrand(), 0);
                        }
                    }
                });
            }
        }
    }
}

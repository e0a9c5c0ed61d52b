/*
 * A panel in the main activity that tells the user a permission is missing, in one of two modes
 * chosen by NoPermissionDialogType. The Localization mode binds a more-info button and a
 * permission button. The CameraStorage mode binds camera and storage sections, each hidden once
 * its permission is granted, plus a close button. Each permission button either asks for the
 * permission or, when its ShouldGoToOptionsScreen flag is set, opens the app's system settings
 * page. Show applies the button texts and reveals the panel only while Enabled. OnResume re-checks
 * the permissions and hides the panel once they are granted. On API levels below 23, every check
 * counts as granted.
 */
using Android.Widget;
using Android.Content;
using SolnoNex.Core;
using Android.Net;
using Android.Views;
using SolnoNex.MyPermission;
using Android.OS;
using AndroidX.ConstraintLayout.Widget;
using Android.Runtime;
using Android.Content.PM;

namespace SolnoNex.Dialog.Implementation
{
    public class NoPermissionDialog
    {
        View _mainView;
        private Button _moreButton;
        private Button _addPermissionButton;
        private Button _addStoragePermissionButton;
        private ConstraintLayout _cameraSection;
        private ConstraintLayout _storageSection;
        private Button _closeButton;

        /// <summary>
        /// When set, the camera or location button opens app settings instead of asking, and Show
        /// labels it enableInSettings.
        /// </summary>
        public bool ShouldGoToOptionsScreen = false;

        /// <summary>
        /// Does the same for the storage button.
        /// </summary>
        public bool StorageShouldGoToOptionsScreen = false;

        /// <summary>
        /// Gates both Show and OnResume. The close button clears it, while Hide does not.
        /// </summary>
        public bool Enabled { get; set; }

        NoPermissionDialogType _type;

        int resId;

        public NoPermissionDialog(NoPermissionDialogType type)
        {
            _type = type;

            // Localization takes the noPermissionCameraDialog view; every other type, CameraStorage
            // included, takes noPermissionLocalizationDialog.
            if (_type == NoPermissionDialogType.Localization)
            {
                resId = Resource.Id.noPermissionCameraDialog;
            }
            else
            {
                resId = Resource.Id.noPermissionLocalizationDialog;
            }
            // If the lookup finds no view, Prepare binds nothing.
            _mainView = MainViewActivity.Current.FindViewById<ConstraintLayout>(resId);
            Prepare();
        }

        /// <summary>
        /// The -= before each += keeps a single handler per button if Prepare runs again on this
        /// same instance.
        /// </summary>
        void Prepare()
        {
            if(_mainView != null)
            {
                if (_type == NoPermissionDialogType.Localization)
                {
                    _moreButton = _mainView.FindViewById<Button>(Resource.Id.moreButton);
                    _addPermissionButton = _mainView.FindViewById<Button>(Resource.Id.permissionButton);

                    _moreButton.Click -= OnMoreButtonClicked;
                    _moreButton.Click += OnMoreButtonClicked;

                    _addPermissionButton.Click -= OnPermissionButtonClicked;
                    _addPermissionButton.Click += OnPermissionButtonClicked;
                }
                else if (_type == NoPermissionDialogType.CameraStorage)
                {
					_addPermissionButton = _mainView.FindViewById<Button>(Resource.Id.permissionCameraButton);
					_addStoragePermissionButton = _mainView.FindViewById<Button>(Resource.Id.permissionStorageButton);
					_storageSection = _mainView.FindViewById<ConstraintLayout>(Resource.Id.storage_permission_section);
					_cameraSection = _mainView.FindViewById<ConstraintLayout>(Resource.Id.camera_permission_section);

					_closeButton = _mainView.FindViewById<Button>(Resource.Id.closeButton);
                    // Section visibility is set from the current permissions before any handler is
                    // attached.
                    CheckStorageVisibility();
                    _closeButton.Click -= OnCloseButtonClicked;
					_closeButton.Click += OnCloseButtonClicked;

					_addPermissionButton.Click -= OnPermissionButtonClicked;
					_addPermissionButton.Click += OnPermissionButtonClicked;

                    // The storage button shares the permission handler, which tells the buttons
                    // apart by sender Id.
                    _addStoragePermissionButton.Click -= OnPermissionButtonClicked;
					_addStoragePermissionButton.Click += OnPermissionButtonClicked;
				}
			}

        }

        /// <summary>
        /// Each section is shown only while its permission is missing.
        /// </summary>
        private void CheckStorageVisibility()
        {
            _storageSection.Visibility = CheckStoragePermission() ? ViewStates.Gone : ViewStates.Visible;
			_cameraSection.Visibility = CheckCameraPermission() ? ViewStates.Gone : ViewStates.Visible;

        }

        private void OnCloseButtonClicked(object sender, System.EventArgs e)
        {
            Enabled = false;
            MainViewActivity.Current.RunOnUiThread(() =>
            {
				_mainView.Visibility = ViewStates.Gone;
			});
        }
		/// <summary>
		/// Both read and write storage permissions must be granted for this to return true.
		/// </summary>
		bool CheckStoragePermission()
		{
			if ((int)Build.VERSION.SdkInt >= 23)
			{
				return MainViewActivity.Current.CheckSelfPermission("android.permission.READ_EXTERNAL_STORAGE") == Permission.Granted
					&& MainViewActivity.Current.CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE") == Permission.Granted;
			}
			else
			{
				// ApplicationPermissionWillBeAlwaysGranted
				return true;
			}
		}

		bool CheckCameraPermission()
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                return MainViewActivity.Current.CheckSelfPermission("android.permission.CAMERA") == Permission.Granted;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// From API 28, both fine and coarse location are required. From 23 to 27, coarse location
        /// alone is enough.
        /// </summary>
        bool CheckLocalizationPermission()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
                {
                    return MainViewActivity.Current.CheckSelfPermission("android.permission.ACCESS_FINE_LOCATION") == Permission.Granted 
                        && MainViewActivity.Current.CheckSelfPermission("android.permission.ACCESS_COARSE_LOCATION") == Permission.Granted;
                }
                else
                {
                    return MainViewActivity.Current.CheckSelfPermission("android.permission.ACCESS_COARSE_LOCATION") == Permission.Granted;
                }
            }
            else
            {
                // ApplicationPermissionWillBeAlwaysGranted
                return true;
            }
        }

        /// <summary>
        /// The storage and camera buttons each open settings or call
        /// PhotoManager.RequestCameraPermission, depending on their own flag. Any other sender,
        /// which is the Localization permission button, opens settings or calls
        /// LocalizationPermission.CheckPermission.
        /// </summary>
        void OnPermissionButtonClicked(object sender, System.EventArgs e)
        { 
            if ((sender as Button).Id == Resource.Id.permissionStorageButton)
            {
                if (StorageShouldGoToOptionsScreen)
                {
                    OpenOptions();
                }
                else
                {
                    PhotoManager.RequestCameraPermission(MainViewActivity.Current);
                }
            }
            else if ((sender as Button).Id == Resource.Id.permissionCameraButton)
            {
                if (ShouldGoToOptionsScreen)
                {
                    OpenOptions();
                }
                else
                {
                    PhotoManager.RequestCameraPermission(MainViewActivity.Current);
                }
            }
            else
            {
                if (ShouldGoToOptionsScreen)
                {
                    OpenOptions();
                }
                else
                {
                    LocalizationPermission.CheckPermission();
                }
            }
        }

        /// <summary>
        /// Meant for when the activity resumes, for example after the user returns from settings or
        /// a permission prompt. It does nothing unless Enabled.
        /// </summary>
        public void OnResume()
        {
            if (Enabled)
            {
                CheckVisibility();
            }
        }


        void CheckVisibility()
        {
            // The panel disappears only when both sections are gone. Example: camera granted but
            // storage missing keeps it visible.
            if (_type == NoPermissionDialogType.CameraStorage)
            {
                CheckStorageVisibility();
                MainViewActivity.Current.RunOnUiThread(() =>
                {
                    _mainView.Visibility = _storageSection.Visibility == ViewStates.Gone && _cameraSection.Visibility == ViewStates.Gone ? ViewStates.Gone : ViewStates.Visible;
				});
            }
            else if (_type == NoPermissionDialogType.Localization)
            {
                CheckLocalizationPermission();
                MainViewActivity.Current.RunOnUiThread(() =>
                {
                    // Location granted hides the panel; location missing shows it.
                    _mainView.Visibility = CheckLocalizationPermission() ? ViewStates.Gone : ViewStates.Visible;
                });
            }
        }

        /// <summary>
        /// Opens this app's details screen in the system settings as a new task.
        /// </summary>
        void OpenOptions()
        {
            Intent intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings,
            Uri.Parse("package:" + MainViewActivity.Current.PackageName));
            intent.SetFlags(ActivityFlags.NewTask);
            MainViewActivity.Current.StartActivity(intent);
        }

        void OnMoreButtonClicked(object sender, System.EventArgs e)
        {
            Intent browserIntent = new Intent(Intent.ActionView, Uri.Parse("https://source.android.com/devices/bluetooth/ble"));
            MainViewActivity.Current.StartActivity(browserIntent);
        }

        /// <summary>
        /// ShouldGoToOptionsScreen sets the main permission button's text in both modes. The
        /// storage button text is set only in CameraStorage mode. The panel becomes visible only
        /// while Enabled.
        /// </summary>
        public void Show()
        {
            MainViewActivity.Current.RunOnUiThread(() =>
            {
                if (ShouldGoToOptionsScreen)
                {
                    _addPermissionButton.Text = MainViewActivity.Current.GetString(Resource.String.enableInSettings);
                }
                else
                {
                    _addPermissionButton.Text = MainViewActivity.Current.GetString(Resource.String.enable);
                }

                if (_type == NoPermissionDialogType.CameraStorage)
                {

					if (StorageShouldGoToOptionsScreen)
					{
						_addStoragePermissionButton.Text = MainViewActivity.Current.GetString(Resource.String.enableInSettings);
					}
					else
					{
						_addStoragePermissionButton.Text = MainViewActivity.Current.GetString(Resource.String.enable);
					}

				}
				
                if (Enabled)
                {
                    _mainView.Visibility = ViewStates.Visible;
                }
            });
        }

        /// <summary>
        /// Enabled is left unchanged, so a later OnResume can show the panel again while a
        /// permission is missing.
        /// </summary>
        public void Hide()
        {
            MainViewActivity.Current.RunOnUiThread(() =>
            {
                _mainView.Visibility = ViewStates.Gone;
            });
        }
    }
}

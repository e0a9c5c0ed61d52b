/*
 * Shows and hides a banner (the toastWrapper view) in the current activity that tells the user
 * Bluetooth or location is off, with buttons that start turning each one on. The static members
 * hold the shared state: Activity, the CustomDialogViewHolder in CustomDialog, and the Enable and
 * PairMode flags that drive it. The holder reads both statuses from BluetoothLEManager, shows or
 * hides each card, and then CheckAndHide shows the banner only while Enable is set and one of the
 * two is still off. Activity must be set before MakeToast or the Actualize methods run, because
 * the holder constructor dereferences it, and every view change is posted through RunOnUiThread.
 */
using System;
using Android.App;
using Android.Net;
using AndroidX.ConstraintLayout.Widget;
using SolnoNex.Core;
using ElleVex.Bluetooth.Manager;

namespace SolnoNex.CustomToast
{
    public class BluetoothAndLocalizationToast
    {
        /// <summary>
        /// Shared by all static members; it stays null until MakeToast or CheckCurrentViewHolder
        /// builds it.
        /// </summary>
        public static CustomDialogViewHolder CustomDialog { get; set; }

        public static Activity Activity { get; set; }

        static bool _enable;

        /// <summary>
        /// Setting true builds a new holder, and its constructor decides visibility at once.
        /// Setting false hides the existing holder, if any. Either way the value is copied to
        /// BluetoothReinitDialog.Enable.
        /// </summary>
        public static bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
                BluetoothReinitDialog.Enable = value;
                if (value)
                {
                    MakeToast();
                }
                else
                {
                    if (CustomDialog != null)
                    {
                        CustomDialog.Hide();
                    }
                }
            }
        }

        static bool _pairMode;

        /// <summary>
        /// Both branches call CustomDialog, so a holder must exist before this is set. The banner
        /// is hidden only when pair mode is turned off while Enable is also off; in every other
        /// case the Bluetooth status is read again.
        /// </summary>
        public static bool PairMode
        {
            get
            {
                return _pairMode;
            }
            set
            {
                _pairMode = value;
                if (value == false && !_enable)
                {
                    CustomDialog.Hide();
                }
                else
                {
                    CustomDialog.OnBluetoothChange();
                }
            }
        }

        public static void MakeToast()
        {
            // The old holder is dropped; the new one binds the views and their buttons again.
            CustomDialog = null;
            CustomDialog = new CustomDialogViewHolder(Activity);
        }

        /// <summary>
        /// Does nothing until Activity has been set.
        /// </summary>
        public static void MakeRestartToast()
        {
            if (Activity != null)
            {
                BluetoothReinitDialog.Show();
            }
        }

        public static void HideRestartToast()
        {
            if (Activity != null)
            {
                BluetoothReinitDialog.Hide();
            }
        }

        /// <summary>
        /// Builds the holder on demand, and then reads the Bluetooth status again. A freshly built
        /// holder therefore reads it twice, once in its constructor and once here.
        /// </summary>
        public static void ActualizeBluetoothStatus()
        {
            CheckCurrentViewHolder(Activity);
            CustomDialog.OnBluetoothChange();
        }
        public static void ActualizeLocalizationStatus()
        {
            CheckCurrentViewHolder(Activity);
            CustomDialog.OnLocalizationChange();
        }

        /// <summary>
        /// Builds a holder only when none exists. An existing holder keeps the activity it was
        /// built with, even if a different one is passed in.
        /// </summary>
        public static void CheckCurrentViewHolder(Activity activity)
        {
            if (CustomDialog == null)
            {
                CustomDialog = new CustomDialogViewHolder(activity);
            }
        }

        /// <summary>
        /// Finds the banner, its two cards and three buttons by id in the given activity, and keeps
        /// the last known Bluetooth and location states in two flags.
        /// </summary>
        public class CustomDialogViewHolder
        {
            public Android.Widget.Button BluetoothButton { get; set; }
            public Android.Widget.Button LocalizationButton { get; set; }
            public ConstraintLayout BluetoothLayout { get; set; }
            public ConstraintLayout LocalizationLayout { get; set; }
            public Android.Widget.Button InfoButton { get; set; }

            Android.App.Activity _activity;
            /// <summary>
            /// These flags are written by OnBluetoothChange, OnLocalizationChange and CheckAndHide,
            /// and are read by the visibility decisions.
            /// </summary>
            bool _localizationEnabled;
            bool _bluetoothEnabled;
            Android.Views.View _mainView;

            public CustomDialogViewHolder(Android.App.Activity activity)
            {
                _activity = activity;
                _mainView = activity.FindViewById<ConstraintLayout>(Resource.Id.toastWrapper);
                LocalizationButton = activity.FindViewById<Android.Widget.Button>(Resource.Id.localizationButton);
                BluetoothButton = activity.FindViewById<Android.Widget.Button>(Resource.Id.bluetoothButton);

                BluetoothLayout = activity.FindViewById<ConstraintLayout>(Resource.Id.bluetoothCard);
                LocalizationLayout = activity.FindViewById<ConstraintLayout>(Resource.Id.localizationCard);

                InfoButton = activity.FindViewById<Android.Widget.Button>(Resource.Id.infoButton);

                // The handlers are static, so removing first leaves one handler a button however
                // many holders were made.
                BluetoothButton.Click -= OnBluetoothButtonClicked;
                BluetoothButton.Click += OnBluetoothButtonClicked;

                LocalizationButton.Click -= OnLocalizationButtonClicked;
                LocalizationButton.Click += OnLocalizationButtonClicked;

                InfoButton.Click -= OnInfoButtonClicked;
                InfoButton.Click += OnInfoButtonClicked;



                // Both states are read first, so the decision below uses current flags. Without
                // the permission check passing, both reads are skipped and the flags stay false.
                OnBluetoothChange();
                OnLocalizationChange();

                // When the permission is missing, the banner's visibility is left as it is.
                if (MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current))
                {

                    // Example: Bluetooth on, location off and Enable true make the banner Visible
                    // and return early. If both are on, or Enable is false, the banner is set to
                    // Gone.
                    if (!_localizationEnabled || !_bluetoothEnabled)
                    {
                        if (Enable)
                        {
                            RunAction(() =>
                            {
                                _mainView.Visibility = Android.Views.ViewStates.Visible;
                            });
                            return;
                        }
                    }
                    RunAction(() =>
                    {
                        _mainView.Visibility = Android.Views.ViewStates.Gone;
                    });
                }
            }

            /// <summary>
            /// Does nothing without the permission. The status is also written into
            /// ScanBleManager.IsBluetoothEnabled, so the scanner sees the same value.
            /// </summary>
            public void OnBluetoothChange()
            {
                if (MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current))
                {

                    _bluetoothEnabled = BrivoMex.Lib.BluetoothLEManager.GetBluetoothStatus();
                    ScanBleManager.IsBluetoothEnabled = _bluetoothEnabled;
                    RunAction(() =>
                    {
                        // The Bluetooth card is shown only while Bluetooth is off. In that case
                        // the reinit dialog is hidden too.
                        BluetoothLayout.Visibility = _bluetoothEnabled ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
                        if (!_bluetoothEnabled)
                        {
                            BluetoothReinitDialog.Hide();
                        }


                    });
                    CheckAndHide();
                }
            }

            public void OnLocalizationChange()
            {
                if (MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current))
                {

                    _localizationEnabled = BrivoMex.Lib.BluetoothLEManager.IsLocalizationForBLEEnabled();
                    RunAction(() =>
                    {
                        LocalizationLayout.Visibility = _localizationEnabled ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
                    });
                    CheckAndHide();
                }
            }
            /// <summary>
            /// If both cached flags are on, the banner is hidden. Otherwise, while Enable is set,
            /// both states are read again, because the caller has refreshed only one of them, and
            /// the banner is shown if one is still off. When Enable is off and a state is off,
            /// nothing changes.
            /// </summary>
            public void CheckAndHide()
            {
                if (_localizationEnabled && _bluetoothEnabled)
                {
                    RunAction(() =>
                     {
                         _mainView.Visibility = Android.Views.ViewStates.Gone;
                     });
                }
                else
                {
                    if (Enable)
                    {
                        _bluetoothEnabled = BrivoMex.Lib.BluetoothLEManager.GetBluetoothStatus();
                        _localizationEnabled = BrivoMex.Lib.BluetoothLEManager.IsLocalizationForBLEEnabled();
                        if (!_localizationEnabled || !_bluetoothEnabled)
                        {
                            RunAction(() =>
                            {
                                _mainView.Visibility = Android.Views.ViewStates.Visible;
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Hides the banner without touching the cards or the cached flags.
            /// </summary>
            public void Hide()
            {
                RunAction(() => {
                    _mainView.Visibility = Android.Views.ViewStates.Gone;
                });
            }

            /// <summary>
            /// These handlers are static. Because of that, the -= in the constructor matches
            /// handlers added by earlier holders.
            /// </summary>
            static void OnBluetoothButtonClicked(object sender, EventArgs e)
            {
                BrivoMex.Lib.BluetoothLEManager.EnableBluetooth();
            }

            static void OnLocalizationButtonClicked(object sender, EventArgs e)
            {
                BrivoMex.Lib.BluetoothLEManager.TakeUserToLocalizationSettings();
            }

            /// <summary>
            /// Opens the fixed information page in the activity that handles ACTION_VIEW, through
            /// MainViewActivity.Current rather than the holder's activity.
            /// </summary>
            static void OnInfoButtonClicked(object sender, EventArgs e)
            {
                Android.Content.Intent OpenBrowser = new Android.Content.Intent(Android.Content.Intent.ActionView);
                OpenBrowser.SetData(Android.Net.Uri.Parse("https://source.android.com/devices/bluetooth/ble"));
                MainViewActivity.Current.StartActivity(OpenBrowser);
            }

            /// <summary>
            /// Posts to the UI thread of the activity this holder was built with.
            /// </summary>
            void RunAction(Action action)
            {
                _activity.RunOnUiThread(action);
            }
        }
    }
}

/*
 * Shows and hides a Bluetooth reinit banner inside the current MainViewActivity. The banner view
 * is found lazily on the first Show while Enable is true and then cached in static state. Setting
 * Enable to false hides it, and its button calls BluetoothLEManager.DisableBluetooth. Every view
 * change runs on the activity's UI thread.
 */
using System;
using Android.Views;
using Android.Widget;
using BrivoMex.Lib;
using SolnoNex.Core;

namespace SolnoNex.CustomToast
{
    public class BluetoothReinitDialog
    {
        /// <summary>
        /// Defaults to false, so Show does nothing until Enable is set to true.
        /// </summary>
        static bool enable;
        public static bool Enable
        {
            get => enable;
            set
            {
                enable = value;
                if (!enable)
                {
                    Hide();
                }
            }
        }

        static View view;

        /// <summary>
        /// should be only ran once
        /// </summary>
        static void Init()
        {
            if (MainViewActivity.Current != null)
            {
                // Without this id in the current layout, view stays null and the next FindViewById
                // throws, which Show's catch swallows.
                view = MainViewActivity.Current.FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.reinit_ble_toast);
                Button btn = view.FindViewById<Button>(Resource.Id.reinit_ble_toast_button);
                if (btn != null)
                {
                    btn.Click += OnReinitBluetoothButtonClicked;
                }
            }
        }

        /// <summary>
        /// Acts only after the banner has been found.
        /// </summary>
        static void OnReinitBluetoothButtonClicked(object sender, EventArgs e)
        {
            if (view != null)
            {
                BluetoothLEManager.DisableBluetooth();
            }
        }

        public static void Show()
        {
            if (MainViewActivity.Current != null)
            {
                MainViewActivity.Current.RunOnUiThread(() =>
                {
                    try
                    {
                        // Init runs only while Enable is true and no view is cached yet, and a
                        // disabled banner is never looked up or shown.
                        if (view == null && Enable)
                        {
                            Init();
                        }
                        if (view != null && Enable)
                        {
                            view.Visibility = ViewStates.Visible;
                        }
                    }
                    catch (Exception) { }
                });
            }
        }

        /// <summary>
        /// Does not check Enable, so hiding still works after Enable is turned off.
        /// </summary>
        public static void Hide()
        {
            if (MainViewActivity.Current != null)
            {
                MainViewActivity.Current.RunOnUiThread(() =>
                {
                    if (view != null)
                    {
                        view.Visibility = ViewStates.Gone;
                    }
                });
            }
        }
    }
}

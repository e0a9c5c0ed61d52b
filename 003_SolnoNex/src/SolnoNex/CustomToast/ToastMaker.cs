using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using System;

namespace SolnoNex.CustomToast
{
    class ToastMaker
    {
        static Toast currentFlashToast;

        /// <summary>
        /// Short toast with the background of its default view removed, leaving the text over a
        /// transparent area.
        /// </summary>
        public static void MakeToast(Activity activity, int textId)
        {
            Toast toast = Toast.MakeText(activity, textId, ToastLength.Short); // standard android toast but modified
            View view = toast.View;
            view.SetBackgroundDrawable(null);
            view.SetBackgroundColor(Color.Transparent);
            toast.Show();
        }

        public static void MakeFlashToast(Activity activity, int textId)
        {
            // Cancels the previous flash toast first, so repeated calls replace each other instead
            // of queueing up.
            if (currentFlashToast != null)
            {
                try
                {
                    currentFlashToast.Cancel();
                }
                catch (Exception) { }
            }
            // The new toast is built on the UI thread, so currentFlashToast may still hold the old
            // toast for a moment after this call returns.
            activity.RunOnUiThread(() =>
            {
                currentFlashToast = Toast.MakeText(activity, textId, ToastLength.Short);
                // Relies on the default toast view holding a TextView with the standard message
                // id.
                TextView textView = currentFlashToast.View.FindViewById<TextView>(Android.Resource.Id.Message); // standard Android
                textView.SetBackgroundColor(Color.Transparent); //background fix
                currentFlashToast.Show();
            });
        }

        public static void MakeStandardToast(Activity activity, int textId)
        {
            Toast.MakeText(activity, textId, ToastLength.Short).Show();
        }
        //Display custom Toast.
        public static void MakeCustomLayoutToast(Activity activity, int textId, ToastLength toastLength)//used for some events
        {
            // Built on the application context, so the toast does not hold a reference to the
            // activity.
            Toast toast = new Toast(activity.ApplicationContext);
            //Inflate in the Toast layout. 
            View layout = activity.LayoutInflater.Inflate(Resource.Layout.toast_layout, null);
            //Assign textview to layout TextView.
            TextView txtView = layout.FindViewById<TextView>(Resource.Id.toast_text);
            //Set the text to display in the TextView.
            txtView.Text = activity.Resources.GetString(textId);
            //Set the view layout For Toast.
            toast.View = layout;
            toast.Duration = toastLength;
            toast.Show();
        }

        public static void MakeCustomLayoutToast(Activity activity, string text, ToastLength toastLength)//used for some events
        {
            Toast toast = new Toast(activity.ApplicationContext);
            //Inflate in the Toast layout. 
            View layout = activity.LayoutInflater.Inflate(Resource.Layout.toast_layout, null);
            //Assign textview to layout TextView.
            TextView txtView = layout.FindViewById<TextView>(Resource.Id.toast_text);
            //Set the text to display in the TextView.
            txtView.Text = text;
            //Set the view layout For Toast.
            toast.View = layout;
            toast.Duration = toastLength;
            toast.Show();
        }

        /// <summary>
        /// Non-cancelable dialog that the back button cannot dismiss; the caller must keep the
        /// returned dialog and dismiss it itself.
        /// </summary>
        public static AlertDialog MakeCustomWaitToast(Activity activity)//used for some events
        {
            //Create AlertDialog with builder. 
            AlertDialog.Builder builder = new AlertDialog.Builder(activity);
            View view = activity.LayoutInflater.Inflate(Resource.Layout.custom_wait_toast_layout, null);
            builder.SetCancelable(false);
            builder.SetView(view);
            //Create Toast.
            AlertDialog dialog = builder.Create();
            // Clears the dialog window background so only the inflated layout is visible.
            dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            dialog.Show();
            return dialog;
        }
    }
}

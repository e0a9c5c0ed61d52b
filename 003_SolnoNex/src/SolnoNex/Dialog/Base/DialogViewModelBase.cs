using System;
using Android.Views;
using SolnoNex.Core;
using ElleVex.Dialog.Interface;

namespace SolnoNex.Dialog.Base
{
    /// <summary>
    /// Base for dialogs that are existing views in the current activity, shown or hidden by
    /// visibility.
    /// </summary>
    public class DialogViewModelBase : IDelayedDialogViewModel
    {
        public View MainView;
        public Android.App.Activity Activity;

        public DialogViewModelBase(int resId)
        {
            Activity = MainViewActivity.Current;
            // MainView is null if the current activity's layout lacks resId; later show and hide
            // calls then fail.
            MainView = Activity.FindViewById<View>(resId);
        }
        
        /// <summary>
        /// Default auto-hide time in milliseconds, 5000 for five seconds.
        /// </summary>
        int _delay = 5000;
        public int Delay
        {
            get { return _delay; }
            set { _delay = value;}
        }

        /// <summary>
        /// Counts the shows, so a timer hides only the show it was started for.
        /// </summary>
        int _shown;

        public void ShowDialog(bool delay)
        {
            ShowDialog();
            if (delay)
            {
                // The timer runs on a worker thread; HideDialog posts back to the UI thread.
                // A timer whose show was followed by another show hides nothing.
                int shown = _shown;
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await System.Threading.Tasks.Task.Delay(_delay);
                    if (shown == _shown)
                    {
                        HideDialog();
                    }
                });
            }
        }

        public void HideDialog()
        {
            Activity.RunOnUiThread(() =>
            {
                MainView.Visibility = ViewStates.Gone;
            }); 
        }

        public void ShowDialog()
        {
            _shown++;
            Activity.RunOnUiThread(() =>
            {
                MainView.Visibility = ViewStates.Visible;
            }); 
        }

        public virtual void Prepare()
        {
            
        }
    }
}

/*
 * A dialog for the pair-state disconnecting message. Its Delay is 60000 ms, so ShowDialog(true)
 * hides it after a minute unless it is shown again first, and its OK button hides it at once.
 */
using System;
using Android.Views;
using Android.Widget;
using SolnoNex.Core;
using SolnoNex.Dialog.Base;

namespace SolnoNex.Dialog.Implementation
{
    public class PairStateDisconnectingViewModel : DialogViewModelBase
    {
        const int DELAY = 60000;
        public PairStateDisconnectingViewModel() : base(Resource.Id.dialog_PairStateDisonnecting)
        {
            Delay = DELAY;
            Prepare();
        }

        public override void Prepare()
        {
            Button btnPositive = MainView.FindViewById<Button>(Resource.Id.Ok_btn);
            View okBtn = (View)btnPositive;

            // Removing before adding keeps one handler on the button if Prepare runs again on this
            // instance.
            okBtn.Click -= OnOkButtonClicked;
            okBtn.Click += OnOkButtonClicked;
        }

        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            HideDialog();
        }
    }
}

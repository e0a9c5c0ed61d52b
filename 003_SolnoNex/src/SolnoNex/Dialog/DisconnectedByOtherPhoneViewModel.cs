/*
 * Dialog with a single OK button that hides it. Prepare runs from the constructor and detaches the
 * click handler before attaching it, so repeated Prepare calls never stack handlers.
 */
using SolnoNex.Dialog.Base;
using System;

namespace SolnoNex.Dialog
{
    public class DisconnectedByOtherPhoneViewModel : DialogViewModelBase
    {
        public DisconnectedByOtherPhoneViewModel() : base(Resource.Id.disconnected_by_other_phone_dialog)
        {
            this.Prepare();
        }

        public override void Prepare()
        {
            var mbutton = this.MainView.FindViewById<Android.Widget.Button>(Resource.Id.disconnected_by_other_phone_ok);
            mbutton.Click -= this.OnOkButtonClicked;
            mbutton.Click += this.OnOkButtonClicked;
        }

        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            this.HideDialog();
        }
    }
}

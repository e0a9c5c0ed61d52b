/*
 * A dialog with Disconnect and Cancel buttons. Disconnect sends SendShouldDisconnect through
 * ScanManager and then hides the dialog. Cancel hides it and asks the controller to show the
 * should-disconnect-from-other-phone dialog. ScanManager is assigned by the caller after
 * construction; while it is null, Disconnect only hides.
 */
using System;
using Android.Views;
using Android.Widget;
using SolnoNex.Dialog.Base;
using ElleVex.Bluetooth.Manager;
using ElleVex.Dialog.Interface;

namespace SolnoNex.Dialog
{
    public class UserDialogViewModel : DialogViewModelBase
    {

        LanteVexUserDialog controller;

        public ScanBleManager ScanManager { get; set; }

        public UserDialogViewModel(LanteVexUserDialog controller) : base(Resource.Id.dialog_Secret)
        {
            this.controller = controller;
            Prepare();
        }

        public override void Prepare()
        {
            // The buttons are handled through View, which is enough for attaching click handlers.
            View btnPositive = (View)MainView.FindViewById<Button>(Resource.Id.disconnectButton);
            View btnNegative = (View)MainView.FindViewById<Button>(Resource.Id.dialog_negative_btn);

            btnPositive.Click -= OnDisconnectButtonClicked;
            btnPositive.Click += OnDisconnectButtonClicked;

            btnNegative.Click -= OnCancelButtonClicked;
            btnNegative.Click += OnCancelButtonClicked;
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // The dialog is hidden first, then the controller shows the next one.
            HideDialog();
            controller.ShowShouldDisconnectFromOtherPhone();
        }

        private void OnDisconnectButtonClicked(object sender, EventArgs e)
        {
            // Without a ScanManager no message is sent, but the dialog still closes.
            if (ScanManager != null)
            {
                ScanManager.SendShouldDisconnect();
            }
            HideDialog();
        }
    }
}

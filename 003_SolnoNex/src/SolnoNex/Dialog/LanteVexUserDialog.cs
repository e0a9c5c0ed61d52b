/*
 * Coordinates the connection-related dialogs shown over a main view. Each Show method hides the
 * dialog shown last, disables the main view, shows its own dialog when that field is set, and
 * records it as _current. HideDialog hides _current and re-enables the main view. The Parent
 * setter forwards the scan manager to the user dialog view model.
 */
using Android.Views;
using SolnoNex.Dialog.Base;
using SolnoNex.Dialog.Implementation;
using ElleVex.Bluetooth.Manager;
using ElleVex.Dialog.Interface;

namespace SolnoNex.Dialog
{
    public class LanteVexUserDialog : IUserDialog
    {
        private UserDialogViewModel _userDialogViewModel;
        private DisconnectedByOtherPhoneViewModel _disconnectedByOtherPhoneViewModel;

        private PairStateDisconnectingViewModel _pairStateDisconnectingViewModel;

        private ShouldDisconnectOtherPhone _shouldDisconnectOtherPhone;

        private ScanBleManager _parent;

        private ConnectingDialog _connectingDialog;
        private DisconnectedDialog _disconnectedDialog;
        /// <summary>
        /// Dialog most recently shown through a Show method. It is not cleared after hiding, so a
        /// later HideDialog hides the same dialog again.
        /// </summary>
        private DialogViewModelBase _current;
        private View _mainView;

        public ScanBleManager Parent
        {
            get
            {
                return _parent;
            }

            // Pushes the new manager to the user dialog view model, which the constructor creates
            // before Parent can be assigned.
            set
            {
                _parent = value;
                if (_userDialogViewModel != null)
                {
                    _userDialogViewModel.ScanManager = _parent;
                }
            }
        }

        public LanteVexUserDialog(View mainView)
        {
            _userDialogViewModel = new UserDialogViewModel(this);
            _disconnectedByOtherPhoneViewModel = new DisconnectedByOtherPhoneViewModel();
            _pairStateDisconnectingViewModel = new PairStateDisconnectingViewModel();
            _shouldDisconnectOtherPhone = new ShouldDisconnectOtherPhone();

            _mainView = mainView;   
        }

        /// <summary>
        /// Hides the user dialog directly, without re-enabling the main view or changing _current.
        /// </summary>
        public void HideOtherPhoneConnectedUserDialog()
        {
            if (_userDialogViewModel != null)
            {
                _userDialogViewModel.HideDialog();
            }
        }
        /// <summary>
        /// Order matters: hiding the previous dialog re-enables the main view, so the main view is
        /// disabled only after that, for the new dialog.
        /// </summary>
        public void ShowOtherPhoneConnectedUserDialog()
        {
            HideDialog();
            EnableMainView(false);
            if (_userDialogViewModel != null)
            {
                _userDialogViewModel.ShowDialog();
                _current = _userDialogViewModel;
            }
        }

        public void ShowDisconnectedByOtherPhoneDialog()
        {
            HideDialog();
            EnableMainView(false);
            if (_disconnectedByOtherPhoneViewModel != null)
            {
                _disconnectedByOtherPhoneViewModel.ShowDialog();
                _current = _disconnectedByOtherPhoneViewModel;
            }
        }

        public void ShowDisconnectedWhenDeviceEnterPairState()
        {
            HideDialog();
            EnableMainView(false);
            if (_pairStateDisconnectingViewModel != null)
            {
                _pairStateDisconnectingViewModel.ShowDialog();
                _current = _pairStateDisconnectingViewModel;
            }
        }

        public void ShowShouldDisconnectFromOtherPhone()
        {
            HideDialog();
            EnableMainView(false);
            if (_shouldDisconnectOtherPhone != null)
            {
                _shouldDisconnectOtherPhone.ShowDialog();
                _current = _shouldDisconnectOtherPhone;
            }
        }

        public void ShowConnectingDialog()
        {
            HideDialog();
            EnableMainView(false);
            if (_connectingDialog != null)
            {
                _connectingDialog.ShowDialog();
                _current = _connectingDialog;
            }
        }

        public void ShowDisconnectedDialog()
        {
            HideDialog();
            EnableMainView(false);
            if (_disconnectedDialog != null)
            {
                _disconnectedDialog.ShowDialog();
                _current = _disconnectedDialog;
            }
        }

        /// <summary>
        /// Hides only the connecting dialog and leaves the main view state and _current as they
        /// are.
        /// </summary>
        public void HideConnectingDialog()
        {
            if (_connectingDialog != null)
            {
                _connectingDialog.HideDialog();
            }

        }

        public void HideDisconnectedDialog()
        {
            if (_disconnectedDialog != null)
            {
                _disconnectedDialog.HideDialog();
            }
        }

        /// <summary>
        /// Does nothing when no dialog has been shown yet; the main view is re-enabled only when
        /// there was a dialog to hide.
        /// </summary>
        public void HideDialog()
        {
            if (_current != null)
            {
                _current.HideDialog();
                EnableMainView(true);
            }
        }

        public void EnableMainView(bool enable)
        {


        }

        public void Clear()
        {
        }
    }
}

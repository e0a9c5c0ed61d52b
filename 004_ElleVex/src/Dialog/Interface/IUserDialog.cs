/*
 * User prompts that ScanBleManager raises about a connection shared with another phone, plus calls
 * to hide and reset them.
 */
using ElleVex.Bluetooth.Manager;

namespace ElleVex.Dialog.Interface
{
    public interface IUserDialog
    {
        void ShowOtherPhoneConnectedUserDialog();
        void HideOtherPhoneConnectedUserDialog();
        
        void ShowDisconnectedByOtherPhoneDialog();
        
        void ShowDisconnectedWhenDeviceEnterPairState();

        void ShowShouldDisconnectFromOtherPhone();

        void ShowConnectingDialog();

        void HideConnectingDialog();

        void ShowDisconnectedDialog();

        void HideDisconnectedDialog();

        void HideDialog();

        void Clear();

        /// <summary>
        /// Set by ScanBleManager's dialog-taking constructor to point back at that manager.
        /// </summary>
        ScanBleManager Parent { get; set; }
    }
}

/*
 * Callback for background work while another device is connecting.
 */
namespace ElleVex.Bluetooth.Interface
{
    public interface IBluetoothLoop
    {
        void OnBackgroundWorkAndOtherDeviceConnecting();
    }
}

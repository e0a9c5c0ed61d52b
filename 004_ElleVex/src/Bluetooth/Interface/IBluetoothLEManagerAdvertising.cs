/*
 * Contract for a platform layer that starts, stops and refreshes BLE advertising from
 * ManufacturerInfo and reports peer visibility.
 */
using ElleVex.Bluetooth.Model;

namespace ElleVex.Bluetooth.Interface
{
    public interface IBluetoothLEManagerAdvertising
    {
        void StartAdvertise(ManufacturerInfo info);
        void StopAdvertise();
        void UpdateAdvertiseData(ManufacturerInfo info);

        void DeviceVisibleInAdvertise(bool visible);

        void DisconnectedByOtherPthone();
    }
}

/*
 * Operations ScanBleManager calls on the platform Bluetooth layer: query and control advertising,
 * disconnect, and report whether the device is visible.
 */
using ElleVex.Bluetooth.Model;

namespace ElleVex.Bluetooth.Interface
{
    public interface IBluetoothScanManaging
    {
        bool IsAdvertising();
        void Disconnect();
        void StartAdvertise(ManufacturerInfo info);
        void StopAdvertise();
        void UpdateAdvertiseData(ManufacturerInfo info);
        void DeviceVisibleInAdvertise(bool visible);
    }
}

// Parts of the phone that later work fills in: the radio, the camera frames and view drawing.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Graphics;
using Android.Views;

namespace Stubs
{
    public static class Radio
    {
        public static BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
        public static BluetoothLeScanner Scanner { get; } = new BluetoothLeScanner();
        public static BluetoothLeAdvertiser Advertiser { get; } = new BluetoothLeAdvertiser();
        public static bool Enabled { get; private set; } = true;
        public static bool LocationEnabled { get; private set; } = true;

        // The adapter's switch; the phone tells the registered receivers.
        public static void SetEnabled(bool enabled)
        {
            if (Enabled == enabled)
            {
                return;
            }
            Enabled = enabled;
            Android.Content.Intent intent = new Android.Content.Intent("android.bluetooth.adapter.action.STATE_CHANGED");
            intent.PutExtra("android.bluetooth.adapter.extra.STATE", (int)(enabled ? State.On : State.Off));
            Phone.SendBroadcast(intent);
        }

        // The location switch; the phone tells the registered receivers.
        public static void SetLocationEnabled(bool enabled)
        {
            if (LocationEnabled == enabled)
            {
                return;
            }
            LocationEnabled = enabled;
            Phone.SendBroadcast(new Android.Content.Intent("android.location.PROVIDERS_CHANGED"));
        }
        public static BluetoothDevice GetDevice(string address) => new BluetoothDevice(address, null);
        public static bool StartLeScan(BluetoothAdapter.ILeScanCallback callback) => false;
        public static void StopLeScan(BluetoothAdapter.ILeScanCallback callback) { }
        public static void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback) { }
        public static void StopScan(ScanCallback callback) { }
        public static void StartAdvertising(AdvertiseData data, AdvertiseCallback callback) { }
        public static void StopAdvertising(AdvertiseCallback callback) { }
        public static BluetoothGatt ConnectGatt(BluetoothDevice device, BluetoothGattCallback callback) => null;
    }
}

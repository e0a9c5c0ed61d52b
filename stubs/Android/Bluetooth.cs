// Stand-in for Android.Bluetooth, Android.Bluetooth.LE and Android.Locations of Xamarin.Android.
// Everything goes over Stubs.Radio, an in-process radio shared with the simulated devices.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Util;

namespace Android.Bluetooth
{
    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public enum GattStatus
    {
        Success = 0,
        ReadNotPermitted = 2,
        WriteNotPermitted = 3,
        Failure = 257,
    }

    public enum BluetoothTransports
    {
        Auto = 0,
        Bredr = 1,
        Le = 2,
    }

    public enum GattConnectionPriority
    {
        Balanced = 0,
        High = 1,
        LowPower = 2,
    }

    public enum State
    {
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    }

    public class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager() { }
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        internal BluetoothAdapter() { }

        public static BluetoothAdapter DefaultAdapter => Stubs.Radio.Adapter;

        public bool IsEnabled => Stubs.Radio.Enabled;
        public State State => Stubs.Radio.Enabled ? State.On : State.Off;
        /// <summary>
        /// The radio switches at once, so State never reads TurningOn or TurningOff. On Android,
        /// enabling and disabling are asynchronous and the state passes through those values.
        /// </summary>
        public bool Enable() { Stubs.Radio.SetEnabled(true); return true; }
        public bool Disable() { Stubs.Radio.SetEnabled(false); return true; }
        public LE.BluetoothLeScanner BluetoothLeScanner => Stubs.Radio.Enabled ? Stubs.Radio.Scanner : null;
        public LE.BluetoothLeAdvertiser BluetoothLeAdvertiser => Stubs.Radio.Enabled ? Stubs.Radio.Advertiser : null;
        public BluetoothDevice GetRemoteDevice(string address) => Stubs.Radio.GetDevice(address);
        public bool StartLeScan(ILeScanCallback callback) => Stubs.Radio.StartLeScan(callback);
        public void StopLeScan(ILeScanCallback callback) => Stubs.Radio.StopLeScan(callback);

        public interface ILeScanCallback : IJavaObject
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address, string name) { Address = address; Name = name; }

        public string Address { get; }
        public string Name { get; internal set; }

        /// <summary>
        /// autoConnect is ignored here, as are transport and phy in the overloads below. On
        /// Android, autoConnect true waits for the device to come into range.
        /// </summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback) => Stubs.Radio.ConnectGatt(this, callback);
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport) => Stubs.Radio.ConnectGatt(this, callback);
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport, LE.ScanSettingsPhy phy) => Stubs.Radio.ConnectGatt(this, callback);

        public override bool Equals(object obj) => obj is BluetoothDevice other && other.Address == Address;
        public override int GetHashCode() => Address.GetHashCode();
        public override string ToString() => Address;
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
    }

    public abstract class BluetoothGatt : Java.Lang.Object
    {
        public abstract BluetoothDevice Device { get; }
        public abstract IList<BluetoothGattService> Services { get; }
        public abstract bool Connect();
        public abstract void Disconnect();
        public abstract void Close();
        public abstract bool DiscoverServices();
        public abstract BluetoothGattService GetService(UUID uuid);
        public abstract bool ReadCharacteristic(BluetoothGattCharacteristic characteristic);
        public abstract bool WriteCharacteristic(BluetoothGattCharacteristic characteristic);
        public abstract bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable);
        public abstract bool WriteDescriptor(BluetoothGattDescriptor descriptor);
        /// <summary>
        /// Both methods only return true in this stub: nothing changes and no callback follows.
        /// Android applies the request and reports a new MTU through the callback's OnMtuChanged.
        /// </summary>
        public virtual bool RequestConnectionPriority([GeneratedEnum] GattConnectionPriority connectionPriority) => true;
        public virtual bool RequestMtu(int mtu) => true;
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();

        public BluetoothGattService(UUID uuid) { Uuid = uuid; }

        public UUID Uuid { get; }
        public IList<BluetoothGattCharacteristic> Characteristics => characteristics;
        public bool AddCharacteristic(BluetoothGattCharacteristic characteristic) { characteristic.Service = this; characteristics.Add(characteristic); return true; }
        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => characteristics.Find(c => c.Uuid.Equals(uuid));
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] value;

        public BluetoothGattCharacteristic(UUID uuid) { Uuid = uuid; }

        public UUID Uuid { get; }
        public BluetoothGattService Service { get; internal set; }
        public byte[] GetValue() { lock (this) { return value; } }
        public bool SetValue(byte[] value) { lock (this) { this.value = value; } return true; }
        // The soother's characteristics have no descriptors: it sends no notifications.
        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => null;
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static readonly byte[] EnableNotificationValue = { 0x01, 0x00 };
        public static readonly byte[] DisableNotificationValue = { 0x00, 0x00 };

        public byte[] Value { get; private set; }
        public bool SetValue(byte[] value) { Value = value; return true; }
    }
}

namespace Android.Bluetooth.LE
{
    public enum ScanMode
    {
        Opportunistic = -1,
        LowPower = 0,
        Balanced = 1,
        LowLatency = 2,
    }

    [Flags]
    public enum ScanCallbackType
    {
        AllMatches = 1,
        FirstMatch = 2,
        MatchLost = 4,
    }

    public enum ScanFailure
    {
        AlreadyStarted = 1,
        ApplicationRegistrationFailed = 2,
        InternalError = 3,
        FeatureUnsupported = 4,
    }

    public enum AdvertiseFailure
    {
        DataTooLarge = 1,
        TooManyAdvertisers = 2,
        AlreadyStarted = 3,
        InternalError = 4,
        FeatureUnsupported = 5,
    }

    public enum ScanSettingsPhy
    {
        Le1m = 1,
        Le2m = 2,
        LeCoded = 3,
        AllSupported = 255,
    }

    public enum AdvertiseMode
    {
        LowPower = 0,
        Balanced = 1,
        LowLatency = 2,
    }

    public enum AdvertiseTx
    {
        PowerUltraLow = 0,
        PowerLow = 1,
        PowerMedium = 2,
        PowerHigh = 3,
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result) { }
        public virtual void OnBatchScanResults(IList<ScanResult> results) { }
        public virtual void OnScanFailed([GeneratedEnum] ScanFailure errorCode) { }
    }

    public class ScanResult : Java.Lang.Object
    {
        public ScanResult(BluetoothDevice device, ScanRecord scanRecord, int rssi) { Device = device; ScanRecord = scanRecord; Rssi = rssi; }
        public BluetoothDevice Device { get; }
        public ScanRecord ScanRecord { get; }
        public int Rssi { get; }
    }

    public class ScanRecord : Java.Lang.Object
    {
        readonly Dictionary<int, byte[]> manufacturerData;

        public ScanRecord(string deviceName, Dictionary<int, byte[]> manufacturerData, IList<ParcelUuid> serviceUuids, byte[] bytes)
        {
            DeviceName = deviceName;
            this.manufacturerData = manufacturerData;
            ServiceUuids = serviceUuids;
            Bytes = bytes;
        }

        public string DeviceName { get; }
        public IList<ParcelUuid> ServiceUuids { get; }
        public byte[] Bytes { get; }
        public byte[] GetManufacturerSpecificData(int manufacturerId) => manufacturerData.TryGetValue(manufacturerId, out byte[] data) ? data : null;
        public Android.Util.SparseArray ManufacturerSpecificData
        {
            get
            {
                Android.Util.SparseArray array = new Android.Util.SparseArray();
                foreach (var pair in manufacturerData)
                {
                    array.Put(pair.Key, new Android.Util.JavaBytes(pair.Value));
                }
                return array;
            }
        }
    }

    public class ScanSettings : Java.Lang.Object
    {
        ScanSettings() { }
        public ScanMode ScanMode { get; private set; }
        /// <summary>
        /// An unset CallbackType is 0, which is no flag at all, whereas Android's builder defaults
        /// to AllMatches. ScanMode defaults to LowPower, as on Android.
        /// </summary>
        public ScanCallbackType CallbackType { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ScanSettings settings = new ScanSettings();
            public Builder SetScanMode(ScanMode scanMode) { settings.ScanMode = scanMode; return this; }
            public Builder SetCallbackType(ScanCallbackType callbackType) { settings.CallbackType = callbackType; return this; }
            public ScanSettings Build() => settings;
        }
    }

    public class ScanFilter : Java.Lang.Object
    {
        ScanFilter() { }
        public ParcelUuid ServiceUuid { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ScanFilter filter = new ScanFilter();
            public Builder SetServiceUuid(ParcelUuid serviceUuid) { filter.ServiceUuid = serviceUuid; return this; }
            public ScanFilter Build() => filter;
        }
    }

    public class BluetoothLeScanner : Java.Lang.Object
    {
        internal BluetoothLeScanner() { }
        public void StartScan(ScanCallback callback) => Stubs.Radio.StartScan(null, null, callback);
        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback) => Stubs.Radio.StartScan(filters, settings, callback);
        public void StopScan(ScanCallback callback) => Stubs.Radio.StopScan(callback);
    }

    public class AdvertiseSettings : Java.Lang.Object
    {
        AdvertiseSettings() { }

        public class Builder : Java.Lang.Object
        {
            readonly AdvertiseSettings settings = new AdvertiseSettings();
            /// <summary>
            /// Mode, transmit power and connectable are dropped here, whereas Android's built
            /// settings keep them.
            /// </summary>
            public Builder SetAdvertiseMode(AdvertiseMode advertiseMode) => this;
            public Builder SetTxPowerLevel(AdvertiseTx txPowerLevel) => this;
            public Builder SetConnectable(bool connectable) => this;
            public AdvertiseSettings Build() => settings;
        }
    }

    public class AdvertiseData : Java.Lang.Object
    {
        AdvertiseData() { }
        public IDictionary<int, byte[]> ManufacturerSpecificData { get; } = new Dictionary<int, byte[]>();
        public bool IncludeDeviceName { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AdvertiseData data = new AdvertiseData();
            public Builder AddManufacturerData(int manufacturerId, byte[] manufacturerSpecificData) { data.ManufacturerSpecificData[manufacturerId] = manufacturerSpecificData; return this; }
            public Builder SetIncludeDeviceName(bool includeDeviceName) { data.IncludeDeviceName = includeDeviceName; return this; }
            public AdvertiseData Build() => data;
        }
    }

    public abstract class AdvertiseCallback : Java.Lang.Object
    {
        public virtual void OnStartSuccess(AdvertiseSettings settingsInEffect) { }
        public virtual void OnStartFailure([GeneratedEnum] AdvertiseFailure errorCode) { }
    }

    public class BluetoothLeAdvertiser : Java.Lang.Object
    {
        internal BluetoothLeAdvertiser() { }
        public void StartAdvertising(AdvertiseSettings settings, AdvertiseData advertiseData, AdvertiseCallback callback) => Stubs.Radio.StartAdvertising(settings, advertiseData, callback);
        public void StopAdvertising(AdvertiseCallback callback) => Stubs.Radio.StopAdvertising(callback);
    }
}

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal LocationManager() { }

        public bool IsLocationEnabled => Stubs.Radio.LocationEnabled;
        /// <summary>
        /// The provider name is ignored, so GPS and network report the same flag here. Android
        /// tracks each provider on its own.
        /// </summary>
        public bool IsProviderEnabled(string provider) => Stubs.Radio.LocationEnabled;
    }
}

// Stand-in for the phone's Bluetooth stack and the air around it: the adapter and location
// switches, LE scans, GATT client connections and the phone's own advertisements, with the
// peripherals in range (the simulated devices of stubs/Device). Callbacks come on the stack's
// own thread, never on the caller's, as on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using Java.Util;

namespace Stubs
{
    // Something in range of the phone: what it advertises and, if it takes connections, its GATT
    // server.
    public abstract class Peripheral
    {
        protected Peripheral(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }
        public string Name { get; }

        // What it advertises now, by company id; null while it is silent.
        public abstract Dictionary<int, byte[]> ManufacturerData { get; }

        public virtual string[] ServiceUuids => new string[0];

        // Whether it answers a connection now.
        public virtual bool Connectable => false;

        // Its GATT table, made afresh for each connection.
        public virtual IList<BluetoothGattService> NewServices() => new List<BluetoothGattService>();

        // A client wrote the value to one of its characteristics over the connection.
        public virtual void Written(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, byte[] value)
        {
        }
    }

    public static class Radio
    {
        const int Rssi = -60;

        static readonly object sync = new object();
        static readonly Looper stack = new Looper("bluetooth");
        static readonly List<Peripheral> peripherals = new List<Peripheral>();
        static readonly Dictionary<string, BluetoothDevice> devices = new Dictionary<string, BluetoothDevice>();
        static readonly Dictionary<object, Scan> scans = new Dictionary<object, Scan>();
        static readonly Dictionary<Peripheral, ScanResult> heard = new Dictionary<Peripheral, ScanResult>();
        static readonly List<Link> links = new List<Link>();
        static readonly Dictionary<AdvertiseCallback, AdvertiseData> advertisements = new Dictionary<AdvertiseCallback, AdvertiseData>();

        public static BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
        public static BluetoothLeScanner Scanner { get; } = new BluetoothLeScanner();
        public static BluetoothLeAdvertiser Advertiser { get; } = new BluetoothLeAdvertiser();
        public static bool Enabled { get; private set; } = true;
        public static bool LocationEnabled { get; private set; } = true;

        // What the phone itself advertises now.
        public static List<AdvertiseData> Advertisements
        {
            get
            {
                lock (sync)
                {
                    return advertisements.Values.ToList();
                }
            }
        }

        // The adapter's switch; the phone tells the registered receivers. Off ends every scan,
        // connection and advertisement, as on a phone.
        public static void SetEnabled(bool enabled)
        {
            if (Enabled == enabled)
            {
                return;
            }
            Enabled = enabled;
            if (!enabled)
            {
                List<Link> dropped;
                lock (sync)
                {
                    scans.Clear();
                    advertisements.Clear();
                    dropped = links.ToList();
                }
                dropped.ForEach(l => l.Drop());
            }
            Android.Content.Intent intent = new Android.Content.Intent("android.bluetooth.adapter.action.STATE_CHANGED");
            intent.PutExtra("android.bluetooth.adapter.extra.STATE", (int)(enabled ? State.On : State.Off));
            Phone.SendBroadcast(intent);
        }

        // The location switch; the phone tells the registered receivers. Scans find nothing while
        // it is off.
        public static void SetLocationEnabled(bool enabled)
        {
            if (LocationEnabled == enabled)
            {
                return;
            }
            LocationEnabled = enabled;
            Phone.SendBroadcast(new Android.Content.Intent("android.location.PROVIDERS_CHANGED"));
        }

        public static void Add(Peripheral peripheral)
        {
            lock (sync)
            {
                peripherals.Add(peripheral);
                GetDevice(peripheral.Address).Name = peripheral.Name;
            }
            Changed(peripheral);
        }

        public static void Remove(Peripheral peripheral)
        {
            lock (sync)
            {
                peripherals.Remove(peripheral);
                heard.Remove(peripheral);
            }
            Changed(peripheral);
        }

        // A peripheral went silent, came back or stopped answering: connections to it drop,
        // pending ones connect when it answers.
        public static void Changed(Peripheral peripheral)
        {
            List<Link> concerned;
            lock (sync)
            {
                concerned = links.Where(l => l.Device.Address == peripheral.Address).ToList();
            }
            concerned.ForEach(l => l.Update());
        }

        // The app's process ended: its scans, connections and advertisements end with it, without
        // callbacks.
        public static void EndProcess()
        {
            List<Link> closed;
            lock (sync)
            {
                scans.Clear();
                advertisements.Clear();
                closed = links.ToList();
            }
            closed.ForEach(l => l.Close());
            stack.Clear();
        }

        static Peripheral Find(string address)
        {
            lock (sync)
            {
                return peripherals.LastOrDefault(p => p.Address == address);
            }
        }

        // The one BluetoothDevice of an address, with its name once a peripheral has told it.
        public static BluetoothDevice GetDevice(string address)
        {
            lock (sync)
            {
                if (!devices.TryGetValue(address, out BluetoothDevice device))
                {
                    device = new BluetoothDevice(address, Find(address)?.Name);
                    devices[address] = device;
                }
                return device;
            }
        }

        public static bool StartLeScan(BluetoothAdapter.ILeScanCallback callback)
        {
            Start(callback, new Scan { Callback = callback, Interval = 200 });
            return true;
        }

        public static void StopLeScan(BluetoothAdapter.ILeScanCallback callback) => Stop(callback);

        public static void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            Start(callback, new Scan { Callback = callback, Filters = filters, Interval = settings?.ScanMode == ScanMode.LowLatency ? 200 : 500 });
        }

        public static void StopScan(ScanCallback callback) => Stop(callback);

        static void Start(object callback, Scan scan)
        {
            lock (sync)
            {
                scans[callback] = scan;
            }
            stack.Post(() => Deliver(scan), scan.Interval);
        }

        static void Stop(object callback)
        {
            lock (sync)
            {
                scans.Remove(callback);
            }
        }

        // One round of a running scan: each advertisement in range that passes its filters, then
        // the next round.
        static void Deliver(Scan scan)
        {
            List<Peripheral> inRange;
            lock (sync)
            {
                if (!scans.TryGetValue(scan.Callback, out Scan current) || current != scan)
                {
                    return;
                }
                inRange = LocationEnabled ? peripherals.Where(scan.Passes).ToList() : new List<Peripheral>();
            }
            foreach (Peripheral peripheral in inRange)
            {
                ScanResult result = Heard(peripheral);
                if (result == null)
                {
                    continue;
                }
                if (scan.Callback is ScanCallback callback)
                {
                    callback.OnScanResult(ScanCallbackType.AllMatches, result);
                }
                else
                {
                    ((BluetoothAdapter.ILeScanCallback)scan.Callback).OnLeScan(result.Device, Rssi, result.ScanRecord.Bytes);
                }
            }
            stack.Post(() => Deliver(scan), scan.Interval);
        }

        // What a scan hears of the peripheral now (null: silent); the same result while its
        // advertisement stays the same.
        static ScanResult Heard(Peripheral peripheral)
        {
            Dictionary<int, byte[]> data = peripheral.ManufacturerData;
            if (data == null)
            {
                return null;
            }
            byte[] raw = RawRecord(peripheral, data);
            lock (sync)
            {
                if (!heard.TryGetValue(peripheral, out ScanResult result) || !result.ScanRecord.Bytes.SequenceEqual(raw))
                {
                    IList<ParcelUuid> uuids = peripheral.ServiceUuids.Select(ParcelUuid.FromString).ToList();
                    result = new ScanResult(GetDevice(peripheral.Address), new ScanRecord(peripheral.Name, data, uuids, raw), Rssi);
                    heard[peripheral] = result;
                }
                return result;
            }
        }

        // The advertisement and scan response as the air carries them (62 bytes, zero padded):
        // the name if it has one, the manufacturer data after its company id (little-endian) and
        // the 16-bit service UUIDs (the devices advertise only UUIDs on the Bluetooth base).
        static byte[] RawRecord(Peripheral peripheral, Dictionary<int, byte[]> data)
        {
            List<byte> raw = new List<byte>();
            if (peripheral.Name != null)
            {
                byte[] name = Encoding.ASCII.GetBytes(peripheral.Name);
                raw.Add((byte)(name.Length + 1));
                raw.Add(0x09);
                raw.AddRange(name);
            }
            foreach (var pair in data)
            {
                raw.Add((byte)(pair.Value.Length + 3));
                raw.Add(0xFF);
                raw.Add((byte)pair.Key);
                raw.Add((byte)(pair.Key >> 8));
                raw.AddRange(pair.Value);
            }
            foreach (string uuid in peripheral.ServiceUuids)
            {
                int short16 = Convert.ToInt32(uuid.Substring(4, 4), 16);
                raw.AddRange(new byte[] { 3, 0x03, (byte)short16, (byte)(short16 >> 8) });
            }
            raw.AddRange(new byte[Math.Max(0, 62 - raw.Count)]);
            return raw.ToArray();
        }

        // A GATT client of the phone; null while the adapter is off, as connectGatt gives then.
        public static BluetoothGatt ConnectGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            if (!Enabled)
            {
                return null;
            }
            Link link = new Link(device, callback);
            lock (sync)
            {
                links.Add(link);
            }
            link.Connect();
            return link;
        }

        public static void StartAdvertising(AdvertiseSettings settings, AdvertiseData data, AdvertiseCallback callback)
        {
            lock (sync)
            {
                advertisements[callback] = data;
            }
            stack.Post(() => callback.OnStartSuccess(settings));
        }

        public static void StopAdvertising(AdvertiseCallback callback)
        {
            lock (sync)
            {
                advertisements.Remove(callback);
            }
        }

        class Scan
        {
            public object Callback;
            public IList<ScanFilter> Filters;
            public int Interval;

            // No filter, an empty one, or one whose service UUID the peripheral advertises.
            public bool Passes(Peripheral peripheral)
            {
                return Filters == null || Filters.Count == 0 || Filters.Any(f => f.ServiceUuid == null || peripheral.ServiceUuids.Any(u => Guid.Parse(u) == Guid.Parse(f.ServiceUuid.ToString())));
            }
        }

        // One GATT client connection to an address: connects when the peripheral there answers,
        // its characteristics stay the same objects for the whole connection.
        class Link : BluetoothGatt
        {
            readonly BluetoothDevice device;
            readonly BluetoothGattCallback callback;
            ProfileState state = ProfileState.Disconnected;
            IList<BluetoothGattService> services;
            bool closed;

            public Link(BluetoothDevice device, BluetoothGattCallback callback)
            {
                this.device = device;
                this.callback = callback;
            }

            public override BluetoothDevice Device => device;

            public override IList<BluetoothGattService> Services => services ?? new List<BluetoothGattService>();

            public override bool Connect()
            {
                lock (this)
                {
                    if (closed || state != ProfileState.Disconnected)
                    {
                        return false;
                    }
                    state = ProfileState.Connecting;
                }
                Update();
                return true;
            }

            // A pending connection connects once the peripheral answers; a connection drops when
            // it stops answering.
            public void Update()
            {
                Peripheral peripheral = Find(device.Address);
                bool answers = Enabled && peripheral != null && peripheral.Connectable;
                lock (this)
                {
                    if (state == ProfileState.Connecting && answers)
                    {
                        state = ProfileState.Connected;
                        services = null;
                        Post(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected));
                    }
                    else if (state == ProfileState.Connected && !answers)
                    {
                        Drop();
                    }
                }
            }

            // The connection is lost (peripheral gone, adapter off); a pending one just ends.
            public void Drop()
            {
                lock (this)
                {
                    if (state == ProfileState.Connected)
                    {
                        Post(() => callback.OnConnectionStateChange(this, GattStatus.Failure, ProfileState.Disconnected));
                    }
                    state = ProfileState.Disconnected;
                }
            }

            // A pending connection is cancelled without a callback.
            public override void Disconnect()
            {
                lock (this)
                {
                    if (state == ProfileState.Connected)
                    {
                        Post(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
                    }
                    state = ProfileState.Disconnected;
                }
            }

            public override void Close()
            {
                lock (this)
                {
                    closed = true;
                    state = ProfileState.Disconnected;
                }
                lock (sync)
                {
                    links.Remove(this);
                }
            }

            public override bool DiscoverServices()
            {
                return Connected(() =>
                {
                    services = services ?? Find(device.Address)?.NewServices() ?? new List<BluetoothGattService>();
                    callback.OnServicesDiscovered(this, GattStatus.Success);
                });
            }

            public override BluetoothGattService GetService(UUID uuid) => Services.FirstOrDefault(s => s.Uuid.Equals(uuid));

            public override bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
            {
                return Connected(() => callback.OnCharacteristicRead(this, characteristic, GattStatus.Success));
            }

            public override bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
            {
                byte[] value = characteristic.GetValue();
                return Connected(() =>
                {
                    Find(device.Address)?.Written(this, characteristic, value);
                    callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
                });
            }

            // Notifications are not used by the devices.
            public override bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => false;

            public override bool WriteDescriptor(BluetoothGattDescriptor descriptor) => false;

            // An operation of the connection: refused unless connected, answered on the stack's
            // thread if it is still connected then.
            bool Connected(Action operation)
            {
                lock (this)
                {
                    if (state != ProfileState.Connected)
                    {
                        return false;
                    }
                }
                stack.Post(() =>
                {
                    if (state == ProfileState.Connected && !closed)
                    {
                        operation();
                    }
                });
                return true;
            }

            void Post(Action action)
            {
                stack.Post(() =>
                {
                    if (!closed)
                    {
                        action();
                    }
                });
            }
        }
    }
}

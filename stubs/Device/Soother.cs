// Stand-in for the soother itself, the baby-sleep device the app drives: its power switch, pair
// button, cry sensor and battery, the noise and its cycle counting down, the stored configuration,
// and its radio: the advertisement the app scans for and the GATT service it answers frames on
// (the frames are in SootherFrames.cs). PICC kind by default, Nordic kind on request.
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Java.Util;

namespace Stubs
{
    public partial class Soother : Peripheral
    {
        public const string CommService = "E9CD1514-4DDC-7162-E9CD-15144DDC7162";
        public const string PiccRead = "725783B1-8430-6BE9-7257-83B184306BE9";
        public const string PiccWrite = "088DC48D-9B59-847A-088D-C48D9B59847A";
        public const string NordicRead = "E9CD1515-4DDC-7162-E9CD-15144DDC7162";
        public const string NordicWrite = "E9CD1516-4DDC-7162-E9CD-15144DDC7162";

        // The company id of its manufacturer data, and the service UUID it shows background scans.
        public const int Company = 0xCD00;
        public const string BackgroundService = "00008888-0000-1000-8000-00805F9B34FB";

        readonly object sync = new object();
        DateTime noiseEnd = DateTime.MinValue;
        DateTime cycleEnd = DateTime.MinValue;

        public Soother(string address, string name, bool nordic) : base(address, name)
        {
            Nordic = nordic;
            DeviceId = nordic ? new byte[] { 0x00, 0x61, 0x00, 0x01 } : new byte[] { 0x00, 0x52, 0x00, 0x01 };
        }

        public bool Nordic { get; }
        public byte[] DeviceId { get; }
        public byte[] Version { get; set; } = { 0x02, 0x00, 0x00, 0x05 };

        public bool On { get; private set; } = true;
        public bool Stuck { get; private set; }
        public bool Pair { get; private set; }
        public int CryCounter { get; private set; }
        public int Battery { get; set; } = 5;

        // The configuration as the app writes it (0x05, 0x0D) or as set on it before: times in
        // minutes, and the extra sensitivity triples T1, T2, value for the noise, then for niania
        // (level 5 at first).
        public int Volume { get; set; } = 8;
        public bool CrySensor { get; set; } = true;
        public int AudioType { get; set; }
        public int CccTime { get; set; } = 720;
        public int CpsTime { get; set; } = 60;
        public int CwsTime { get; set; } = 60;
        public bool Niania { get; set; }
        public byte[] Sensitivity { get; set; } = { 7, 1, 10, 7, 1, 10 };

        // The noise plays for the program time, the cycle watching the cry sensor runs for the
        // cycle time; both count down in seconds.
        public bool NoiseOn => NoiseLeft > 0;
        public bool CycleOn => CycleLeft > 0;
        public int NoiseLeft => SecondsTo(noiseEnd);
        public int CycleLeft => SecondsTo(cycleEnd);

        static int SecondsTo(DateTime end) => (int)Math.Max(0, Math.Ceiling((end - DateTime.Now).TotalSeconds));

        // Frames written to it so far.
        public int Requests { get; private set; }

        public override string ToString() => Name + " at " + Address + ", " + (Nordic ? "Nordic" : "PICC");

        // The power switch: off, the link drops and it stops advertising; on again, it starts
        // afresh (a stuck radio too).
        public void Power(bool on)
        {
            lock (sync)
            {
                On = on;
                Stuck = false;
                if (!on)
                {
                    noiseEnd = cycleEnd = DateTime.MinValue;
                }
            }
            Radio.Changed(this);
        }

        // Its radio hangs: it goes on advertising but answers no connection, until switched off.
        public void Hang()
        {
            lock (sync)
            {
                Stuck = true;
            }
            Radio.Changed(this);
        }

        // The pair button, or the app's 0x02.
        public void SetPair(bool pair)
        {
            lock (sync)
            {
                Pair = pair;
            }
        }

        // The cry sensor hears the baby.
        public void Cry()
        {
            lock (sync)
            {
                CryCounter = (CryCounter + 1) & 0xFF;
            }
        }

        // The app's 0x03: on starts the noise and its cycle, off stops both.
        public void Mode(bool on)
        {
            lock (sync)
            {
                noiseEnd = on ? DateTime.Now.AddMinutes(CpsTime) : DateTime.MinValue;
                cycleEnd = on ? DateTime.Now.AddMinutes(CccTime) : DateTime.MinValue;
            }
        }

        // Byte 0: bit 0 pair, bit 2 cycle, bit 3 niania; byte 1 the cry counter; bytes 9..12 the
        // version.
        public override Dictionary<int, byte[]> ManufacturerData
        {
            get
            {
                lock (sync)
                {
                    if (!On)
                    {
                        return null;
                    }
                    byte[] data = new byte[13];
                    data[0] = (byte)((Pair ? 1 : 0) | (CycleOn ? 4 : 0) | (Niania ? 8 : 0));
                    data[1] = (byte)CryCounter;
                    Version.CopyTo(data, 9);
                    return new Dictionary<int, byte[]> { [Company] = data };
                }
            }
        }

        public override string[] ServiceUuids => new[] { BackgroundService };

        public override bool Connectable => On && !Stuck;

        // The frame service: the PICC pair of characteristics, and on a Nordic device also its
        // own pair (the app tells the kinds apart by the Nordic read characteristic).
        public override IList<BluetoothGattService> NewServices()
        {
            BluetoothGattService service = new BluetoothGattService(UUID.FromString(CommService));
            foreach (string uuid in Nordic ? new[] { PiccRead, PiccWrite, NordicRead, NordicWrite } : new[] { PiccRead, PiccWrite })
            {
                service.AddCharacteristic(new BluetoothGattCharacteristic(UUID.FromString(uuid)));
            }
            return new List<BluetoothGattService> { service };
        }

        // A request on a write characteristic: the reply goes on the read characteristic of the
        // same pair.
        public override void Written(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, byte[] value)
        {
            string read = characteristic.Uuid.Equals(UUID.FromString(PiccWrite)) ? PiccRead : characteristic.Uuid.Equals(UUID.FromString(NordicWrite)) ? NordicRead : null;
            if (read == null)
            {
                return;
            }
            byte[] reply;
            lock (sync)
            {
                Requests++;
                reply = Answer(value);
            }
            if (reply != null)
            {
                gatt.GetService(UUID.FromString(CommService)).GetCharacteristic(UUID.FromString(read)).SetValue(reply);
            }
        }
    }
}

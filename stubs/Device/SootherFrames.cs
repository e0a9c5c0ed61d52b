// Stand-in for the soother's firmware side of the link: it answers the frames of the app's
// DeviceCommProtocol. A request is `AA cmd counter ... crc`; the reply echoes `AA cmd counter`,
// carries a status byte (0: done) except for the state, and ends with the CRC of the bytes
// before it. Numbers are little-endian. What the app changes is printed ([device]).
using System;
using System.Linq;

namespace Stubs
{
    public partial class Soother
    {
        string corrupt;

        // The next reply comes back spoiled: "crc" (its CRC byte wrong) or "counter" (another
        // counter, CRC right).
        public void CorruptNextReply(string how)
        {
            lock (sync)
            {
                corrupt = how;
            }
        }

        // Its bootloader (the app's 0x08 with 1 starts it; it answers the other frames as before),
        // and the firmware image written to it (0x09 on a PICC device, 0x0A on a Nordic one).
        public bool Bootloader { get; private set; }
        public byte[] Image { get; private set; }

        int refuse = -1;

        // The chunk written next at this address is refused once (status 1), as one the device
        // could not write.
        public void RefuseChunk(int address)
        {
            lock (sync)
            {
                refuse = address;
            }
        }

        // The answer to 0x08 goes out in the application; then it restarts in the bootloader:
        // silent for a moment (the link drops), then advertising again.
        void Restart()
        {
            Phone.Record("device", "restarting in the bootloader");
            System.Threading.Tasks.Task.Run(async () =>
            {
                await System.Threading.Tasks.Task.Delay(200);
                Power(false);
                await System.Threading.Tasks.Task.Delay(2000);
                Power(true);
            });
        }

        // `AA 09|0A c addr(2) total(2) data crc`: the data goes to its address in an image of the
        // total size (a new one from address 0). After the last chunk it runs the application
        // again, with the image's version: its first four bytes.
        byte[] Chunk(byte[] request, int size)
        {
            int address = request[3] | request[4] << 8;
            int total = request[5] | request[6] << 8;
            if (address == refuse)
            {
                refuse = -1;
                Phone.Record("device", "chunk at " + address + " refused");
                return Reply(request, 1);
            }
            if (address == 0 || Image?.Length != total)
            {
                Image = new byte[total];
            }
            Array.Copy(request, 7, Image, address, size);
            if (address + size >= total)
            {
                Bootloader = false;
                Version = Image.Take(4).ToArray();
                Phone.Record("device", "flashed " + total + " bytes, version " + string.Join(".", Version));
            }
            return Reply(request, 0);
        }

        // The reply to a request; null when the frame is not one (no header, bad CRC) or the
        // command is not answered.
        byte[] Answer(byte[] request)
        {
            if (request == null || request.Length < 4 || request[0] != 0xAA || Crc8(request, request.Length - 1) != request[request.Length - 1])
            {
                return null;
            }
            byte[] reply;
            switch (request[1])
            {
                case 0x01:
                    reply = Reply(request, 0, Version[0], Version[1], Version[2], Version[3], DeviceId[0], DeviceId[1], DeviceId[2], DeviceId[3]);
                    break;
                case 0x02:
                    Pair = request[3] != 0;
                    Phone.Record("device", "pair " + (Pair ? "on" : "off"));
                    reply = Reply(request, 0);
                    break;
                case 0x03:
                    Mode(request[3] != 0);
                    Phone.Record("device", "noise " + (request[3] != 0 ? "on for " + CpsTime + " min" : "off"));
                    reply = Reply(request, 0);
                    break;
                case 0x04:
                    reply = Reply(request, (byte)(NoiseOn ? 1 : 0), (byte)CryCounter, (byte)(CycleOn ? 1 : 0), (byte)NoiseLeft, (byte)(NoiseLeft >> 8), (byte)CycleLeft, (byte)(CycleLeft >> 8), (byte)Battery, (byte)(Pair ? 1 : 0));
                    break;
                case 0x05:
                    Volume = request[3];
                    CrySensor = request[4] != 0;
                    AudioType = request[5];
                    CccTime = request[6] | request[7] << 8;
                    CpsTime = request[8] | request[9] << 8;
                    CwsTime = request[10] | request[11] << 8;
                    Niania = request[12] != 0;
                    Phone.Record("device", "configuration: volume " + Volume + ", cry sensor " + (CrySensor ? "on" : "off") + ", audio " + AudioType + ", times " + CccTime + "/" + CpsTime + "/" + CwsTime + ", niania " + (Niania ? "on" : "off"));
                    reply = Reply(request, 0);
                    break;
                case 0x06:
                    reply = Reply(request, 0, (byte)Volume, (byte)(CrySensor ? 1 : 0), (byte)AudioType, (byte)CccTime, (byte)(CccTime >> 8), (byte)CpsTime, (byte)(CpsTime >> 8), (byte)CwsTime, (byte)(CwsTime >> 8), (byte)(Niania ? 1 : 0));
                    break;
                case 0x0D:
                    Sensitivity = new[] { request[3], request[4], request[5], request[6], request[7], request[8] };
                    Phone.Record("device", "sensitivity: noise " + string.Join("/", Sensitivity.Take(3)) + ", niania " + string.Join("/", Sensitivity.Skip(3)));
                    reply = Reply(request, 0);
                    break;
                case 0x0E:
                    reply = Reply(request, 0, Sensitivity[0], Sensitivity[1], Sensitivity[2], Sensitivity[3], Sensitivity[4], Sensitivity[5]);
                    break;
                case 0x08:
                    reply = Reply(request, 0, (byte)(Bootloader ? 1 : 2));
                    if (request[3] == 1 && !Bootloader)
                    {
                        Bootloader = true;
                        Restart();
                    }
                    break;
                case 0x09:
                    reply = Chunk(request, 8);
                    break;
                case 0x0A:
                    reply = Chunk(request, 12);
                    break;
                default:
                    return null;
            }
            if (corrupt == "crc")
            {
                reply[reply.Length - 1] ^= 0xFF;
            }
            else if (corrupt == "counter")
            {
                reply[2]++;
                reply[reply.Length - 1] = Crc8(reply, reply.Length - 1);
            }
            corrupt = null;
            return reply;
        }

        static byte[] Reply(byte[] request, params byte[] payload)
        {
            byte[] reply = new byte[payload.Length + 4];
            reply[0] = 0xAA;
            reply[1] = request[1];
            reply[2] = request[2];
            payload.CopyTo(reply, 3);
            reply[reply.Length - 1] = Crc8(reply, reply.Length - 1);
            return reply;
        }

        // CRC-8/SMBUS (polynomial 0x07, initial value 0, no reflection, no final xor), the
        // algorithm of the app's ExdCRC.
        static byte Crc8(byte[] buffer, int count)
        {
            byte crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ 0x07) : (byte)(crc << 1);
                }
            }
            return crc;
        }
    }
}

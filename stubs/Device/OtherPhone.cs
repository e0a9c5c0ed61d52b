// Stand-in for a second phone beside this one, running the app bound to the same soother: it
// advertises its phone record under manufacturer id 1 (ASCII HASH8,conn,bg,shouldDisconnect,
// monitoring,uuid4, as ElleVex's ManufacturerInfo writes it, with no name) and takes no
// connections.
using System;
using System.Collections.Generic;
using System.Text;

namespace Stubs
{
    public class OtherPhone : Peripheral
    {
        public const int Company = 1;

        // Today's hash of a MAC as the app makes it (ElleVex's LanteVexHashGenerator.EncryptMac);
        // the stand-ins do not reference the app, so the Host and the tests give it.
        public static Func<string, string> Hash { get; set; }

        public OtherPhone(string address, string boundMac, bool connected, bool background, bool disconnect, bool monitoring) : base(address, null)
        {
            Record = Hash(boundMac) + "," + Flag(connected) + "," + Flag(background) + "," + Flag(disconnect) + "," + Flag(monitoring) + "," + Guid.NewGuid().ToString("n").Substring(0, 4);
        }

        public string Record { get; }

        public override Dictionary<int, byte[]> ManufacturerData => new Dictionary<int, byte[]> { { Company, Encoding.ASCII.GetBytes(Record) } };

        static string Flag(bool value) => value ? "1" : "0";
    }
}

// The start: plays Android's part for the app. Launches the MainLauncher activity with the app's
// resources, prints what the app shows, and reads one typed command a line (README lists them).
using System;
using Stubs;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Phone.Recorded += e => Console.WriteLine(e);
            string data = args.Length > 0 ? args[0] : Phone.DefaultDataFolder;
            Console.WriteLine("data folder: " + data);
            Console.WriteLine("device: " + Driver.NewDevice());
            OtherPhone.Hash = ElleVex.Utils.LanteVexHashGenerator.EncryptMac;
            Driver.Launch(typeof(SolnoNex.Resource).Assembly, typeof(SolnoNex.Resource), data);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    string answer = Driver.Execute(line);
                    if (answer != null)
                    {
                        Console.WriteLine(answer);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                if (Phone.Killed)
                {
                    break;
                }
            }
            Driver.Quit();
            return 0;
        }
    }
}

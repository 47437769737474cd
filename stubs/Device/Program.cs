// Stand-in for the phone: starts the app on the device stand-in and reads typed commands from stdin.
using System;

namespace PridaVan.Device
{
    public static class Program
    {
        public static void Main()
        {
            using var phone = new Phone();
            phone.Closed += output => { Console.Write(output); Environment.Exit(0); };
            Console.Write(phone.Start());
            Console.WriteLine("app started; " + Phone.Help);
            string line;
            while (!phone.Quit && (line = Console.ReadLine()) != null)
            {
                Console.Write(phone.Execute(line));
            }
            if (!phone.Quit)
            {
                Console.Write(phone.Execute("quit"));
            }
        }
    }
}

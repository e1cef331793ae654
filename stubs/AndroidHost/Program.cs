// Stand-in for the Android device, its command line: starts the app and reads one command a line from standard input,
// printing the screen after each.
using System;
using System.IO;
using System.Reflection;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main()
        {
            AndroidDevice device;
            try
            {
                device = new AndroidDevice(Assembly.Load("Presentation"));
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is TimeoutException)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
            using (device)
            {
                Console.Write(device.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    var screen = device.Execute(line);
                    if (screen != null)
                    {
                        Console.WriteLine("> " + line.Trim());
                        Console.Write(screen);
                    }
                }
            }
            return 0;
        }
    }
}

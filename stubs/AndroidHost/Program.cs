// Stand-in for the Android device, its command line: starts the app and reads one command a line from standard input,
// printing the screen after each. Arguments: [app assembly path] [Resources folder]; by default the Presentation app.
using System;
using System.IO;
using System.Reflection;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            AndroidDevice device;
            try
            {
                var app = args.Length > 0 ? Assembly.LoadFrom(Path.GetFullPath(args[0])) : Assembly.Load("Presentation");
                device = new AndroidDevice(app, args.Length > 1 ? args[1] : null);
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

// The start: a console program that plays Unity's player and the native app around it.
// Usage: dotnet run --project example -- [--platform Android|IPhonePlayer|OSXEditor|WindowsEditor]
//        [--level 0|1|2|NAME] [--screen 750x1334] [--data DIR]   then commands on stdin (see Player).
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Player.Options options;
            try
            {
                options = Player.Options.Parse(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: example [--platform Android|IPhonePlayer|OSXEditor|WindowsEditor] [--level 0|1|2|NAME] [--screen 750x1334] [--data DIR]");
                return 2;
            }
            Player player = new Player(options);
            player.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!player.Run(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}

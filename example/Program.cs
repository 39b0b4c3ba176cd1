// The host's part: a console program that plays the Unity player. It builds the scenes, loads
// Init, then reads lines from standard input (click, drag, wait, screen) until the input ends.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var host = new GameHost();
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    host.Execute(line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}

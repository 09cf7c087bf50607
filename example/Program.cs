// The console host: builds the scenes, opens Title and reads a player's commands from standard input.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var commands = new Commands();
            Console.Write(commands.Run("help"));
            string line;
            while (!commands.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                Console.Write(commands.Run(line));
            }
        }
    }
}

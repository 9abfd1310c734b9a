// Stand-in for the Unity player's entry point: reads host commands on stdin, prints their output on stdout.
using System;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host();
            string line;
            while (!host.Finished && (line = Console.ReadLine()) != null)
            {
                Console.Write(host.Execute(line));
                Console.Out.Flush();
            }
            // the end of the input quits the player too
            if (!host.Finished) host.Execute("quit");
        }
    }
}

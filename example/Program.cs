// The start command: builds the scene, runs the first second of frames, then reads typed commands
// (see README) until quit or the end of input, and saves PlayerPrefs.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "playerprefs.json");
        host.Start();
        Console.WriteLine("ready");
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                host.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        PlayerPrefs.Save();
    }
}

// The console program: starts the game and reads commands, one a line, from the files named on the
// command line or from standard input; it ends at the end of the input or when the game quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start();
        IEnumerable<string> lines = args.Length > 0 ? args.SelectMany(File.ReadLines) : ReadInput();
        foreach (var line in lines)
        {
            if (Engine.QuitRequested) break;
            try
            {
                string answer = Host.Execute(line);
                if (answer.Length > 0) Console.WriteLine(answer);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    static IEnumerable<string> ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null) yield return line;
    }
}

// Starts the game and reads commands from standard input, one a line; '#' starts a comment.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            int comment = line.IndexOf('#');
            if (comment >= 0) line = line.Substring(0, comment);
            if (line.Trim().Length == 0) continue;
            string output = Host.Execute(line);
            if (output != null) Console.WriteLine(output);
            Console.WriteLine(Host.State());
        }
    }
}

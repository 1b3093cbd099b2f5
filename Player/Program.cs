using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: loads MenuMain, then runs the commands read from standard input until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string prefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game", "PlayerPrefs.txt");
        Player player = new Player(prefsFile);
        Console.WriteLine("scene " + Application.loadedLevelName + "; commands: frames N, key K, hold K, release K, axis V, click NAME, hit NAME, show [NAME], quit");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            player.Run(line, Console.Out);
        if (Engine.quit)
            Console.WriteLine("the game quit");
        PlayerPrefs.Save();
    }
}

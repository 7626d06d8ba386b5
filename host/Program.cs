// The program's start: loads the scene, then plays the commands read from stdin (DESIGN.md, "The host").
using System;
using System.IO;
using UnityEngine;

string prefs = Path.Combine(Environment.CurrentDirectory, "granrun-prefs.txt");
for (int i = 0; i + 1 < args.Length; i++)
    if (args[i] == "--prefs") prefs = args[i + 1];
Engine.SetPrefsFile(prefs);

Scene.Load();
var commands = new Commands();
commands.Run("wait 0.2");
string line;
while (!commands.Done && !Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        string output = commands.Run(line);
        if (output != "") Console.WriteLine(output);
    }
    catch (Exception e)
    {
        Console.WriteLine(e);
    }
}
if (Engine.QuitRequested) Console.WriteLine("Application.Quit");

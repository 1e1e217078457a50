// The start: does the engine's part for the game's scripts and takes one command a line on
// standard input (README.md lists them); it stops at the end of input or when the game quits.
using System;
using UnityEngine;

Scenes.Register();
Commands.Run("load loading");
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Commands.Run(line);
}

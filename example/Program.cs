// The start: dotnet run --project example -- [Game|Level] [None|Pay|Ads|PayAndAds|Test]
// Reads typed commands, one a line, and prints a line of state after each (see README).
using System;
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "Game";
var state = GameSDKState.None;
if ((scene != "Game" && scene != "Level") || (args.Length > 1 && !Enum.TryParse(args[1], out state)))
{
    Console.WriteLine("usage: [Game|Level] [None|Pay|Ads|PayAndAds|Test]");
    return 1;
}
var host = new Host(scene, state, "PlayerPrefs.json");
Console.WriteLine(host.Status());
string line;
while (!host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.WriteLine(host.Run(line));
if (!host.Quit) PlayerPrefs.Save();
return 0;

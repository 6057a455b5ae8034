using System;
using UnityEngine;

// Starts the game and plays it from typed commands, one a line; see README.md.
Game.Start();
Console.WriteLine("started: commands are tap NAME, drag DY, key escape, wait SECONDS, look, quit");
string line;
while(!Host.quit && (line = Console.ReadLine()) != null)
{
	if(line.Trim() == "") continue;
	Console.WriteLine(Game.Run(line));
	if(Host.quit) Console.WriteLine("the game has quit");
}

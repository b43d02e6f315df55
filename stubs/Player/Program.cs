// Stand-in for starting the Unity player: takes --lang and --seed, then one command a line from standard input.
using System;
using UnityEngine;

SystemLanguage eLanguage = SystemLanguage.English;
int iSeed = Environment.TickCount;

for(int i = 0; i < args.Length; i += 2)
{
	if(i + 1 < args.Length && args[i] == "--lang" && Enum.TryParse(args[i + 1], out eLanguage))
		continue;
	if(i + 1 < args.Length && args[i] == "--seed" && int.TryParse(args[i + 1], out iSeed))
		continue;
	Console.Error.WriteLine("usage: Player [--lang " + string.Join("|", Enum.GetNames<SystemLanguage>()) + "] [--seed N]");
	return 2;
}

Player P_Player = new Player(eLanguage, iSeed);
string sLine;

while(!P_Player.quit && (sLine = Console.ReadLine()) != null)
	P_Player.Run(sLine);

if(!P_Player.quit)
	Application.Quit();
return 0;

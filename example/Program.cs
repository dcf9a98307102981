// Starts the game on the engine stand-in: prints the screen, then takes one typed command a line
// (see GameScene.Run) and prints the screen after it, until the game quits or the input ends.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameScene theScene = GameScene.Build();
		Console.WriteLine(theScene.Describe());
		string theLine;
		while (!Player.quit && (theLine = Console.ReadLine()) != null)
		{
			theScene.Run(theLine);
			Console.WriteLine(theScene.Describe());
		}
	}
}

/*
 * Loads the scene named by the first argument, or LogoScene. It passes each input line to Host.Run
 * until input ends or the game quits.
 */
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Load(args.Length > 0 ? args[0] : "LogoScene");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Host.Run(line)) break;
		if (UnityEngine.Application.quit) Console.WriteLine("== quit");
	}
}

// Entry point of the host (the Unity player's stand-in): starts the first scene, then reads
// commands, one a line, from standard input until quit or the end of input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!GameHost.Execute(line, Console.Out) || UnityEngine.Application.quitRequested)
				{
					break;
				}
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
		}
		return 0;
	}
}

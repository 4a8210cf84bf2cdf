using System;

// The start: builds a level, then reads commands from standard input, one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		Player player = new Player(args.Length > 0 ? args[0] : "Title");
		string line;
		while (!player.Ended && (line = Console.ReadLine()) != null)
		{
			player.Do(line);
		}
	}
}

using System;

/// <summary>
/// Starts the main scene, or the widgets scene with the argument "widgets", and reads commands
/// from standard input; the end of input quits as "quit" does.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "main");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Host.Execute(line, Console.Out))
				return;
		}
		Host.Execute("quit", Console.Out);
	}
}

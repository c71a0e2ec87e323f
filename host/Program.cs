using System;

namespace GameHost
{
	// The start: plays Unity's part. Loads scene 0, runs frames and reads one typed command a line.
	public static class Program
	{
		public static void Main(string[] args)
		{
			var session = new Session(Console.Out);
			session.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				session.Execute(line);
			}
		}
	}
}

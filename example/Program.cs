// The start of the game: loads Splash, then plays the typed commands (see README.md).
using System;

namespace MahjongHost {
	public static class Program {
		public static void Main(string[] args) {
			Host host = new Host(args.Length > 0 ? args[0] : "mahjong-data", Console.WriteLine);
			host.Start("Splash");
			string line;
			while ((line = Console.ReadLine()) != null && host.Run(line)) { }
		}
	}
}

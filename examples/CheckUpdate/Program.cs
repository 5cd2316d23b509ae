/*
 * Command-line front end for the update check: it takes a product name, a current version and
 * optional tags, asks CheckUpdateWE for the newest matching update and prints its fields. It exits
 * with 2 on bad arguments and 0 otherwise, whether or not an update was found.
 */
using System;
using Alnotor.Infrastructure;

namespace CheckUpdate
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Version version;
			if (args.Length < 2 || args.Length > 3 || !Version.TryParse(args[1], out version))
			{
				Console.WriteLine("usage: CheckUpdate <name> <currentVersion> [updateTags]");
				return 2;
			}

			var update = CheckUpdateWE.IsUpdateAvailableFullInfo(args[0], version, args[0], args.Length > 2 ? args[2] : "");
			if (update == null)
			{
				Console.WriteLine("no update available");
				return 0;
			}

			Console.WriteLine("Version: " + update.Version);
			Console.WriteLine("File: " + update.FilePath);
			Console.WriteLine("Date: " + update.ReleaseDate);
			Console.WriteLine("Forced: " + update.Forced);
			Console.WriteLine("Tags: " + update.UpdateTags);
			Console.WriteLine("Description: " + update.Description);
			return 0;
		}
	}
}

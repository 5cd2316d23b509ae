/*
 * Appends timestamped lines to Alnotor.log in the temp folder; an exception while writing is
 * caught and dropped, so a failed write never reaches the caller.
 */
using System;
using System.IO;

namespace Alnotor
{
	public static class Log
	{
		private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "Alnotor.log");

		public static void Write(string message)
		{
			try
			{
				File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
			}
			catch (Exception)
			{
			}
		}

		public static void Write(string message, Exception ex)
		{
			Write(message + ": " + ex.Message);
		}
	}
}

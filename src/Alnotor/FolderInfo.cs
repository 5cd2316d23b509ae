/*
 * Returns the application's base directory, where the tests write common.config.
 */
using System;

namespace Alnotor
{
	public static class FolderInfo
	{
		public static string GetPlatformInfrastructureDir()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}

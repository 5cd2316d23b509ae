/*
 * Finds the installed platform version by scanning the machine-wide uninstall registry entries for
 * the first one whose DisplayName equals the platform name, then parsing its DisplayVersion.
 */
using System;
using Microsoft.Win32;

namespace Alnotor.Infrastructure
{
	public static class PlatformComponents
	{
		private const string PLATFORM_NAME = "Mobile SMARTS";
		private const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

		public static Version GetMsiPlatformVersion(bool zeroIfNotInstalled)
		{
			using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(UNINSTALL_KEY))
			{
				if (uninstall != null)
				{
					foreach (string subKeyName in uninstall.GetSubKeyNames())
					{
						using (RegistryKey product = uninstall.OpenSubKey(subKeyName))
						{
							// string.Equals(object) fails for a missing or non-string value, so
							// such entries are skipped.
							if (product != null && PLATFORM_NAME.Equals(product.GetValue("DisplayName")))
								return new Version((string)product.GetValue("DisplayVersion"));
						}
					}
				}
			}

			return zeroIfNotInstalled ? new Version(0, 0, 0, 0) : null;
		}
	}
}

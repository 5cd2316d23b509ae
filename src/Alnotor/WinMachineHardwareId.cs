/*
 * Returns the computer's NetBIOS name as given by Environment.MachineName.
 */
using System;

namespace Alnotor
{
	public static class WinMachineHardwareId
	{
		public static string WinPrefixValue()
		{
			return Environment.MachineName;
		}
	}
}

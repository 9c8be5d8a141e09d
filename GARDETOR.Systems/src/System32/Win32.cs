/*
 * Gives a string that ties the program to its machine. On Windows it is the volume serial of a
 * chosen fixed drive, read through the kernel32 GetVolumeInformation import. On Unix and macOS it
 * is the contents of the first machine-id file found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GARDETOR.Systems.System32
{
	public static class Win32
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool GetVolumeInformation(string rootPath, StringBuilder volumeName, int volumeNameSize,
			out uint serialNumber, out uint maxComponentLength, out uint flags, StringBuilder fileSystemName, int fileSystemNameSize);

		/// <summary>
		/// Serial number (hex) of the index'th fixed drive. Where Windows volumes do not exist
		/// (Mono on Unix) the machine id stands for it.
		/// </summary>
		public static string GetHDDSerialNumber(int index)
		{
			// Here the index is ignored; a missing id file in both places throws instead of
			// returning an empty string.
			if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
			{
				foreach (string f in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
				{
					if (File.Exists(f)) return File.ReadAllText(f).Trim().ToUpper();
				}
				throw new PlatformNotSupportedException("No machine id");
			}
			// The roots keep DriveInfo order, so index 0 is the first fixed drive listed; an index
			// past the end throws from the list.
			List<string> roots = new List<string>();
			foreach (DriveInfo d in DriveInfo.GetDrives())
			{
				if (d.DriveType == DriveType.Fixed) roots.Add(d.RootDirectory.FullName);
			}
			uint serial, maxlen, flags;
			// Null buffers with size 0 ask only for the serial; on failure the Win32 error code is
			// put into the IOException text.
			if (!GetVolumeInformation(roots[index], null, 0, out serial, out maxlen, out flags, null, 0))
				throw new IOException("GetVolumeInformation failed: " + Marshal.GetLastWin32Error());
			// X8 pads to eight upper-case hex digits: a serial of 0x1A2B3C gives 001A2B3C.
			return serial.ToString("X8");
		}
	}
}

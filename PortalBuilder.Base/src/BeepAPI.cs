using System;
using System.Runtime.InteropServices;

namespace PortalBuilder.Base
{
	/// <summary>
	/// Summary description for BeepAPI.
	/// </summary>
	public class BeepAPI
	{
		/// <summary>
		/// Win32 Beep: frequency in hertz, duration in milliseconds; returns false on failure.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern bool Beep(UInt32 dwFreq, UInt32 dwDuration); 

		public BeepAPI()
		{
			
		}
	}
}

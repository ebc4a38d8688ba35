/*
 * Reads hardware and system identifiers through WMI queries. Each method takes one property from
 * the first row of its query and otherwise returns a fixed default string of zeros, so a failed
 * query still yields a string of predictable shape. Exceptions raised inside the try are passed to
 * Debug and not rethrown.
 */
namespace PortalBuilder.License.WMI
{
	using System;
	using System.Management;

	internal class WMI
	{
		public WMI()
		{
		}

		public static string GetProcessorID()
		{
			// Returned unchanged when the query throws or finds no row.
			string Result = "0000000000000000";

			ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_Processor Where DeviceID=\"CPU0\"");
			ManagementObjectCollection Collection = null;

			// Connect runs outside the try, so a failure to connect reaches the caller instead of
			// giving the default.
			if (!Searcher.Scope.IsConnected)
				Searcher.Scope.Connect();

			try
			{
				Collection = Searcher.Get();

				// Only the first row is used; the loop ends after one pass.
				foreach (ManagementObject T in Collection)
				{
					Result = (string)T["ProcessorID"];
					break;
				}
			}
			catch(Exception ex)
			{
				Debug(ex);
			}
			finally
			{
				Searcher.Dispose();
				if (Collection != null)
					Collection.Dispose();
			}

			return Result;
		}

		public static string GetMACAddress()
		{
			string Result = "00:00:00:00:00:00";

			// Only adapters with IP enabled are queried, and the first one returned supplies the
			// address, so the result can change when adapters are added or disabled.
			ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_NetworkAdapterConfiguration Where IPEnabled='TRUE'");
			ManagementObjectCollection Collection = null;

			try
			{
				Collection = Searcher.Get();
				
				foreach (ManagementObject T in Collection)
				{					
					Result = (string)T["MACAddress"];	
					break;				
				}
			}
			catch(Exception ex)
			{
				Debug(ex);
			}
			finally
			{
				Searcher.Dispose();
				if (Collection != null)
					Collection.Dispose();
			}

			return Result;
		}


		public static string GetVolumeSerialNumber()
		{
			string Result = "000000000";

			// Reads the serial number of the logical disk with caption C: only.
			ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_LogicalDisk Where Caption='C:'");
			ManagementObjectCollection Collection = null;

			try
			{
				Collection = Searcher.Get();
				
				foreach (ManagementObject T in Collection)
				{					
					Result = (string)T["VolumeSerialNumber"];	
					break;				
				}
			}
			catch(Exception ex)
			{
				Debug(ex);
			}
			finally
			{
				Searcher.Dispose();
				if (Collection != null)
					Collection.Dispose();
			}

			return Result;
		}

		public static string GetOperatingSystemSN()
		{
			string Result = "00000000";

			ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_OperatingSystem ");
			ManagementObjectCollection Collection = null;

			try
			{
				Collection = Searcher.Get();
				
				foreach (ManagementObject T in Collection)
				{					
					Result = (string)T["SerialNumber"];	
					break;				
				}
			}
			catch(Exception ex)
			{
				Debug(ex);
			}
			finally
			{
				Searcher.Dispose();
				if (Collection != null)
					Collection.Dispose();
			}

			return Result;
		}

		public static string GetOperatingSystemInstallDate()
		{
			string Result = "00000000000000";

			ManagementObjectSearcher Searcher = new ManagementObjectSearcher("Select * From Win32_OperatingSystem ");
			ManagementObjectCollection Collection = null;

			try
			{
				Collection = Searcher.Get();

				foreach (ManagementObject T in Collection)
				{					
					Result = (string)T["InstallDate"];	
					break;				
				}
			}
			catch(Exception ex)
			{
				Debug(ex);
			}
			finally
			{
				Searcher.Dispose();
				if (Collection != null)
					Collection.Dispose();

				// WMI returns the date in CIM datetime form; keeping the part before the first dot
				// leaves the 14 digits of date and time and drops fractional seconds and offset.
				// The default has no dot, so it passes through unchanged.
				string[] s = Result.Split('.');
				Result = s[0];
			}

			return Result;
		}


		private static void Debug(Exception  ex)
		{
		}
	}
}

using System;
using System.Reflection;
using PortalBuilder.Base.License;
using PortalBuilder.License;
using PortalBuilder.License.SoftwareLicense;

namespace PortalBuilder.LicenseManager
{
	/// <summary>
	/// Asks the licence services whether the running program may start. What it asks about is the
	/// LicenseRequstAtribute that the program's assembly carries; a program without one is refused.
	/// </summary>
	public static class LicenseCheker
	{
		/// <summary>
		/// True when a HASP key, the software licence file (Licence.dII) or the demo period
		/// licenses the program. demoTitle gets the demo's note (" - Demo, N days left.") when
		/// the demo period is what licenses it, else it is empty.
		/// </summary>
		public static bool isLicense(out string demoTitle)
		{
			demoTitle = string.Empty;
			try
			{
				Assembly program = Assembly.GetEntryAssembly();
				LicenseRequstAtribute request = program == null ? null :
					(LicenseRequstAtribute)Attribute.GetCustomAttribute(program, typeof(LicenseRequstAtribute));
				if (request == null)
					return false;

				License.HASPHLService.HASPHLService hasp = (License.HASPHLService.HASPHLService)LicenseServices.Services.GetService(typeof(License.HASPHLService.HASPHLService));
				if (hasp.isLicense(request))
					return true;

				SoftwareLicenseService software = (SoftwareLicenseService)LicenseServices.Services.GetService(typeof(SoftwareLicenseService));
				if (software.isLicenced(request))
					return true;

				License.DemoLicenseService.DemoLicenseService demo = (License.DemoLicenseService.DemoLicenseService)LicenseServices.Services.GetService(typeof(License.DemoLicenseService.DemoLicenseService));
				return demo.isDemo(request, out demoTitle);
			}
			catch (Exception)
			{
				demoTitle = string.Empty;
				return false;
			}
		}

		/// <summary>
		/// Unloads the licence services.
		/// </summary>
		public static void Dispose()
		{
			LicenseServices.Dispose();
		}
	}
}

/*
 * Describes an application by a name, version parts kept as strings and a license attribute, all
 * fixed at construction and exposed read-only. CApplicationEx adds an install path and a
 * description.
 */
using System;

namespace PortalBuilder.Base.License
{
	[Serializable]
	public class CApplication
	{
		#region members

		protected string m_Name;
		protected string m_Major;
		protected string m_Minor;
		protected string m_Bild;
		protected LicenseRequstAtribute m_LicenseAtribute;

		#endregion

		/// <summary>
		/// Ctor
		/// </summary>
		public CApplication()
		{
		}

		/// <summary>
		/// Ctor with parameters
		/// </summary>
		public CApplication(string Name, string Major, string Minor, string Bild, LicenseRequstAtribute licenseAtribute)
		{
			// The parameterless constructor leaves every field null, so AppID then gives a single
			// space and ToString gives " ..".
			m_Name = Name;
			m_Major = Major;
			m_Minor = Minor;
			m_Bild = Bild;
			m_LicenseAtribute = licenseAtribute;
		}

		#region accessors

		/// <summary>
		/// Application name
		/// </summary>
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// Majot version
		/// </summary>
		public string Major
		{
			get { return m_Major; }
		}

		/// <summary>
		/// minor version
		/// </summary>
		public string Minor
		{
			get { return m_Minor; }
		}

		/// <summary>
		/// build
		/// </summary>
		public string Bild
		{
			get { return m_Bild; }
		}

		/// <summary>
		/// Application ID
		/// </summary>
		public string AppID
		{
			// Leaves out minor and build; for example, name "Portal" with major "2" gives "Portal
			// 2".
			get { return Name + " " + Major; }
		}

		/// <summary>
		/// License attribute
		/// </summary>
		public LicenseRequstAtribute LicenseAtribute
		{
			get { return m_LicenseAtribute; }
		}

		#endregion

		/// <summary>
		/// Override insted string
		/// </summary>
		public override string ToString()
		{
			// Full version text; for example, "Portal", "2", "1", "300" gives "Portal 2.1.300",
			// and null parts become empty, as in "Portal 2..".
			string applicationName = Name + " " + m_Major + "." + m_Minor + "."+ m_Bild;
			return applicationName;
		}

	}


	[Serializable]
	public class CApplicationEx : CApplication
	{
		#region members

		private string m_InstallPath;
		protected string m_Description;

		#endregion

		#region ctor

		/// <summary>
		/// Ctor
		/// </summary>
		public CApplicationEx(string Name, string Major, string Minor, string Bild, string insatllPath, string description, 
			LicenseRequstAtribute licenseAtribute)
			: base(Name, Major, Minor, Bild, licenseAtribute)
		{
			// Stored as given, with no checks on the path or the description.
			m_InstallPath = insatllPath;
			m_Description = description;
		}


		#endregion

		#region properti

		public string InstalPath
		{
			get { return m_InstallPath; }
		}

		public string Description
		{
			get { return m_Description; }

		}

		#endregion

	}
}

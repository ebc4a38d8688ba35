/*
 * Keeps a table mapping each application ID to a hash of the license request for this machine,
 * loaded at start-up from an encrypted file in the application's base directory. isLicenced
 * recreates the request, hashes it with DSService and compares the result byte by byte with the
 * stored hash, so an entry copied from another machine fails whenever the machine ID differs.
 * AddToLicenceTable accepts a response only after DSService.CheckKey passes, then stores the hash
 * and rewrites the file. The table is read only in InitilizeService, so that must run before any
 * check.
 */
using System;
namespace PortalBuilder.License.SoftwareLicense
{
	using PortalBuilder.Base;
	using PortalBuilder.Base.License;


	using PortalBuilder.License.WMI;
	using PortalBuilder.License.DigitalSignature;
    using System.IO;

	using System.Collections;

	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Cryptography;

	using PortalBuilder.License.Encryption;

	using System.Windows.Forms;


	/// <summary>
	/// Summary description for SoftwareLicenseService.
	/// </summary>
	internal class SoftwareLicenseService  : AbstractService
	{
		#region Private

		/// <summary>
		/// Null when the license file did not exist at start-up; a null table means nothing is
		/// licensed until an entry is added.
		/// </summary>
		private Hashtable m_LicenceTable = null;

		#endregion

		public SoftwareLicenseService()
		{
		}

		public override void InitilizeService(ConfigCollection config)
		{
			base.InitilizeService (config);

			ReadHashTable();
			m_IsInitalized = true;
		}

		public bool isLicenced(CApplication App)
		{
			DSService dsService = (DSService)LicenseServices.Services.GetService(typeof(DSService));
			LicenseFilesService licFileService = (LicenseFilesService)LicenseServices.Services.GetService(typeof(LicenseFilesService));

			bool res = false;
			if(m_LicenceTable != null && m_LicenceTable.ContainsKey(App.AppID))
			{
				LicenceReguest licReq = licFileService.CreateLicenceRquest(App);
				// Hashing a freshly built request means any change in the application's data or
				// the machine ID gives a different hash.
				byte [] byteHash1 = dsService.Hash(licReq.ToString());
				byte [] byteHash2 = (byte [])m_LicenceTable[App.AppID];

				// Hashes of different length, or a missing hash, count as unlicensed without
				// comparing bytes.
				if(byteHash1 != null && byteHash2 != null && byteHash1.Length == byteHash2.Length)
				{
					bool result = true;
					for(int i=0;i<byteHash1.Length;i++)
					{
						if(byteHash1[i] != byteHash2[i])
						{
							result = false;
							break;
						}
					}
					res = result;
				}
			}
			return res;
		}

		public bool isLicenced(LicenseRequstAtribute licenseAtribute)
		{
			if(licenseAtribute == null || !licenseAtribute.RequestLicense)
			{
				return true;
			}

			string major = "0";
			string minor = "0";
			string build = "0";
			
			// The version needs at least three dot-separated parts: "1.2.3" gives major "1", minor
			// "2" and build "3", any further parts are ignored, and "1.2" makes ver[2] throw,
			// which this method does not catch.
			string[] ver = licenseAtribute.Version.Split('.');

			major = ver[0];
			minor = ver[1];
			build = ver[2];

			CApplication Application = new CApplication(licenseAtribute.Name,major,minor,build,licenseAtribute);

			bool ret = false;
			
			ret =  isLicenced(Application);
			Application = null;

			return ret;
		}

		private void ReadHashTable()
		{
			// The file name also serves as the key source in EncryptService, so renaming the file
			// makes it unreadable.
			string DatFilePath	= AppDomain.CurrentDomain.BaseDirectory + "Licence.dII";

			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));
			if(File.Exists(DatFilePath))
			{
                byte[] clearData = null;
                MemoryStream memStream = new MemoryStream();
                try
                {
                    clearData = encryptService.DecryptFile(DatFilePath);

                    memStream.Write(clearData, 0, clearData.Length);

                    memStream.Position = 0;

                    BinaryFormatter serializer = new BinaryFormatter();
                    m_LicenceTable = (Hashtable)serializer.Deserialize(memStream);

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    // After a failed read the table is empty rather than null, so checks return
                    // false and new entries can still be added.
                    m_LicenceTable = new Hashtable();
                }
                finally
                {
                    memStream.Close();
                }
			}
		}

		private void WriteHashTable()
		{
			string DatFilePath	= AppDomain.CurrentDomain.BaseDirectory + "Licence.dII";

			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));

            {
                MemoryStream memStream = new MemoryStream();
                try
                {
                    BinaryFormatter serializer = new BinaryFormatter();
                    serializer.Serialize(memStream, m_LicenceTable);
                    memStream.Position = 0;

                    encryptService.EncryptToFile(memStream.ToArray(), DatFilePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    memStream.Close();
                }
			}
		}


		public void AddToLicenceTable(LicenceResponse licRes)
		{
			DSService dsService = (DSService)LicenseServices.Services.GetService(typeof(DSService));
			LicenseFilesService licFileService = (LicenseFilesService)LicenseServices.Services.GetService(typeof(LicenseFilesService));

			if(m_LicenceTable == null)
			{
				m_LicenceTable = new Hashtable();
			}

			if(m_LicenceTable != null)
			{
				// A key that fails the check leaves the file unchanged.
				if(!dsService.CheckKey(licRes.App ,licRes.Key))
				{
					return;
				}

				LicenceReguest licReq = licFileService.CreateLicenceRquest(licRes.App );
				byte [] byteHash = dsService.Hash(licReq.ToString());
				

				// Hashtable.Add throws for an existing key, so an entry that is already there is
				// overwritten through the indexer.
				if(m_LicenceTable.ContainsKey(licRes.App.AppID))
				{
					m_LicenceTable[licRes.App.AppID] = byteHash;
				}
				else
				{
					m_LicenceTable.Add(licRes.App.AppID,byteHash);
				}
				// The whole table is written again each time an entry is added or replaced.
				WriteHashTable();
			}
		}
	}
}

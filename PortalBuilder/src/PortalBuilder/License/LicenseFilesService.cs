/*
 * Builds license requests and responses and stores them as files. A request combines the machine
 * ID from WMIService with the application, and a response pairs the application with a key from
 * DSService. Each file is the BinaryFormatter image of the object, encrypted by EncryptService
 * with the file name as the key source. Errors are shown in a message box and not rethrown; the
 * read methods return null when the file is missing or cannot be decrypted or deserialized.
 */
namespace PortalBuilder.License
{
	using System;
	using PortalBuilder.Base;
	using PortalBuilder.Base.License;

	using PortalBuilder.License.WMI;
	using PortalBuilder.License.DigitalSignature;

	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Cryptography;
	using System.IO;

	using PortalBuilder.License.Encryption;
	using System.Windows.Forms;


	internal class LicenseFilesService : AbstractService
	{
		public LicenseFilesService()
		{
		}

		public LicenceReguest CreateLicenceRquest(CApplication app)
		{
			WMIService wmi = (WMIService)LicenseServices.Services.GetService(typeof(WMIService));

			// The request depends on the machine it is created on, since it carries
			// WMIService.ComputerID.
			return new LicenceReguest(wmi.ComputerID,app);
		}

		public LicenceResponse CerateLicenceResponse(LicenceReguest licReq)
		{
			DSService dsService = (DSService)LicenseServices.Services.GetService(typeof(DSService));

			// The key comes from DSService for the given request, while the response keeps only
			// the application from it.
			return new LicenceResponse(licReq.App,dsService.GetLicenceKey(licReq));
		}

		public void CreateLicenceRequestFile(LicenceReguest licReq,string fileName)
		{
			MemoryStream memStream = new  MemoryStream();
			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));
			try
			{
                BinaryFormatter serializer = new BinaryFormatter();
				serializer.Serialize(memStream,licReq);				
				memStream.Position = 0;

				// Because EncryptService derives its key from the file name, the file must be read
				// back under this same name.
				encryptService.EncryptToFile(memStream.ToArray(),fileName);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				memStream.Close();
			}
		}

		public  LicenceReguest ReadLicenceRequestFile(string fileName)
		{
			LicenceReguest licReq = null;

			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));

			if(File.Exists(fileName))
			{
				byte[] clearData = null;
				MemoryStream memStream  = new  MemoryStream();
				try
				{
					clearData = encryptService.DecryptFile(fileName);
					
					memStream.Write(clearData,0,clearData.Length);

					// Rewinding is required, since after Write the stream sits at its end and
					// Deserialize would find nothing to read.
					memStream.Position = 0;

					BinaryFormatter serializer = new BinaryFormatter();
					// The cast throws if the file holds a different type; the catch then reports
					// it and null is returned.
					licReq = (LicenceReguest)serializer.Deserialize(memStream);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
				finally
				{
					memStream.Close();
				}
			}
			return licReq;		
		}

		public void CreateLicenceResponseFile(LicenceResponse licRes,string fileName)
		{
			MemoryStream memStream = new  MemoryStream();
			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));
			try
			{
				BinaryFormatter serializer = new BinaryFormatter();
				serializer.Serialize(memStream,licRes);				

				encryptService.EncryptToFile(memStream.ToArray(),fileName);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				memStream.Close();
			}
		}

		public LicenceResponse ReadLicenceResponsetFile(string fileName)
		{
			LicenceResponse licRes = null;

			EncryptService encryptService = (EncryptService)LicenseServices.Services.GetService(typeof(EncryptService));

			if(File.Exists(fileName))
			{
				byte[] clearData = null;
				MemoryStream memStream  = new  MemoryStream();
				try
				{
					// Fails when the file was renamed after writing, since the decryption key then
					// differs.
					clearData = encryptService.DecryptFile(fileName);
					
					memStream.Write(clearData,0,clearData.Length);

					memStream.Position = 0;

					BinaryFormatter serializer = new BinaryFormatter();
					licRes = (LicenceResponse)serializer.Deserialize(memStream);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
				finally
				{
					memStream.Close();
				}
			}
			return licRes;		

		}

	}
}

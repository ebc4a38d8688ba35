using System;
using System.Resources;
using System.IO;
using System.Collections;
using System.Drawing;

namespace PortalBuilder.Base.Baseservices
{
	/// <summary>
	/// Summary description for ResourceService.
	/// </summary>
	public class ResourceService:AbstractService, IResourceService
	{
		private Hashtable m_ImageResources = new Hashtable();
		private Hashtable m_StringResources = new Hashtable();
		private Hashtable m_DefaultImageResources;
		private Hashtable m_DefaultStringResources;
		private string ResourceDirctory = "";
		private Bitmap m_DefaultBMP;
		public ResourceService()
		{
			
		}

        public override void InitilizeService(ConfigCollection config)
        {
            base.InitilizeService(config);
            ResourceDirctory = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources",
                System.IO.Path.GetFileNameWithoutExtension(System.AppDomain.CurrentDomain.FriendlyName)) + Path.DirectorySeparatorChar;

            m_DefaultImageResources = Load("Images");
            m_DefaultStringResources = Load("Strings");
            Bitmap m = new Bitmap(16, 16);
            Graphics g = Graphics.FromImage(m);
            g.Clear(Color.Transparent);
            g.Dispose();
            m_DefaultBMP = m;

            m_IsInitalized = true;

        }
		/// <summary>
		/// Gets a string from the string resource
		/// with a given id.
		/// </summary>
		/// <param name="id">the id of the string from the string table</param>
		/// <returns></returns>
		public string GetString(string id)
		{
			
			if(m_StringResources != null && m_StringResources.ContainsKey(id) )
			{
				return m_StringResources[id].ToString();
			}

			if(m_DefaultStringResources != null && m_DefaultStringResources.ContainsKey(id) )
			{
				return m_DefaultStringResources[id].ToString();
			}
			return id;
		}

		/// <summary>
		/// Gets an Bitmap from the string resource
		/// with a given id.
		/// </summary>
		/// <param name="id">the id of the string from the string table</param>
		/// <returns></returns>
		public Bitmap GetBitmap(string id)
		{
			Object obj = null;
			if (m_ImageResources != null && m_ImageResources[id] != null)
			{
				obj = m_ImageResources[id];;
			}
			if (obj == null && m_DefaultImageResources != null && m_DefaultImageResources[id] != null)
			{
				obj = m_DefaultImageResources[id];;
			}
			if (obj is Bitmap)
			{
				return (Bitmap)obj;
			}
			return null;
		}

		/// <summary>
		/// Gets an Image from the string resource
		/// with a given id.
		/// </summary>
		/// <param name="id">the id of the string from the string table</param>
		/// <returns></returns>
		public Icon GetIcon(string id)
		{
			Object obj = null;
			if (m_ImageResources != null && m_ImageResources[id] != null)
			{
				obj = m_ImageResources[id];;
			}
			if (obj == null && m_DefaultImageResources != null && m_DefaultImageResources[id] != null)
			{
				obj = m_DefaultImageResources[id];;
			}
			if (obj == null)
			{
				return null;	
			}
			if (obj is Icon)
			{
                return (Icon)obj;
			}
			return System.Drawing.Icon.FromHandle(((Bitmap)obj).GetHicon());
		}

		/// <summary>
		/// Loads the given resource file as image file or
		/// string file
		/// </summary>
		/// <param name="path">path of the file</param>
		public void LoadResourceFile(string path, ResourceFileTypeEnum resType)
		{
			Hashtable resources = null;
			try
			{
				FileInfo file = new FileInfo(path);
				if (file.Exists)
				{
					if (resType == ResourceFileTypeEnum.Images)
					{
						resources = m_ImageResources;
					}
					else
					{
						resources = m_StringResources;
					}
						ResourceReader res = new ResourceReader(path);

					foreach(DictionaryEntry keyValue in res)
					{
						if(!resources.ContainsKey(keyValue.Key))
						{
							resources.Add(keyValue.Key,keyValue.Value);
						}
						else
						{
							resources[keyValue.Key] = keyValue.Value;
						}
					}
					res.Close();
				}
			}
			catch
			{
				
			}
		}

		private Hashtable Load(string resourceName)
		{
			string path = ResourceDirctory  + resourceName + ".resources";
			FileInfo resFile = new FileInfo(path);
			if (resFile.Exists)
			{
				Hashtable resources = new Hashtable();

				ResourceReader res = new ResourceReader(path);
				

				foreach (DictionaryEntry i in res)
				{
					resources.Add(i.Key, i.Value);
				}
				res.Close();
				return resources;
			}
			return null;
		}
	}
}

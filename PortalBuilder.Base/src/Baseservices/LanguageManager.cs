/*
 * Keeps the list of available languages and their string tables as XML files under one language
 * folder. InitilizeService settles that folder from the LanguagePath setting, or a default beside
 * the application, then reads Languages.xml into the in-memory list. AddLanguage rewrites
 * Languages.xml from the whole list, while AddString and AddStrings edit a per-language file named
 * after the language, whose string elements are keyed by an ID attribute. LoadLanguages(path)
 * switches to another folder, reloads the list and asks the host's ILanguageService to load the
 * first language found, or "Default" when there is none.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Runtime.Remoting;
using PortalBuilder.Base;
using System.Drawing;

namespace PortalBuilder.Base.Baseservices
{
	[Serializable]
	public class LanguageManager : AbstractService, ILanguageManager
	{
		/// <summary>
		/// Language objects in the order read from Languages.xml and then added; the first one is
		/// the language chosen when a new folder is loaded.
		/// </summary>
		private ArrayList m_Languages = new ArrayList();
		/// <summary>
		/// Folder holding Languages.xml and the per-language files, kept ending in a directory
		/// separator so file names can be appended by plain concatenation.
		/// </summary>
		string LanguagePath = string.Empty;

		public LanguageManager()
		{
		}

		/// <summary>
		/// Initialize service overriden
		/// </summary>
		public override void InitilizeService(ConfigCollection config)
		{
			m_IsInitalized = true;
			base.InitilizeService(config);

			if (config != null)
			{
				// The cast takes the setting as a string; a missing or empty value falls through
				// to the default below.
				LanguagePath = (string)config["LanguagePath"];
			}

			if (string.IsNullOrEmpty(LanguagePath))
			{
				// The default is BaseDirectory/Language/<FriendlyName without extension>/, so an
				// app domain named Editor.exe reads from Language/Editor under the base directory.
				LanguagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName)) + Path.DirectorySeparatorChar;
			}
			if (!LanguagePath.EndsWith(Path.DirectorySeparatorChar.ToString())) LanguagePath += Path.DirectorySeparatorChar;


			// Appends to m_Languages without clearing it first.
			LoadLanguages();
			m_IsInitalized = true;
		}

		/// <summary>
		/// Loading langeges from external location
		/// </summary>
		public void LoadLanguages(string path)
		{
			LanguagePath = path;
			if (!LanguagePath.EndsWith(Path.DirectorySeparatorChar.ToString())) LanguagePath += Path.DirectorySeparatorChar;
			// Cleared before reading, because the private LoadLanguages only appends, so entries
			// from the old folder would otherwise stay in the list.
			m_Languages.Clear();

			LoadLanguages();
			m_IsInitalized = true;

			IServiceHostProvider serviceHost = this;
			if (serviceHost != null)
			{
				// Loading a language here makes the language service read its strings from the new
				// folder and store its choice through its memento.
				ILanguageService langService = (ILanguageService)serviceHost.Services.GetService(typeof(ILanguageService));

				if (m_Languages.Count > 0)
					langService.Load(((Language)m_Languages[0]).Name);
				else
					langService.Load("Default");

			}

		}

		#region ILanguageManager Members

		public ArrayList Languages
		{
			get
			{
				return m_Languages;
			}
		}

		public void AddLanguage(Language lang, Image langImg)
		{

			m_Languages.Add(lang);
			// Languages.xml is rewritten whole from m_Languages on each call, as a Languages root
			// holding what each Language writes in ToXML.
			string BasePath = LanguagePath + "Languages.xml";

			System.Xml.XmlTextWriter tW = new System.Xml.XmlTextWriter(BasePath, System.Text.Encoding.UTF8);
			tW.Formatting = System.Xml.Formatting.Indented;
			tW.WriteStartDocument();
			tW.WriteStartElement("Languages");

			foreach (Language lng in m_Languages)
			{
				lng.ToXML(tW);
			}
			tW.WriteEndElement();
			tW.Flush();
			tW.Close();


			if (langImg != null)
			{
				// Saved as a bitmap named after the language; GetLangugeImage returns it only when
				// no .jpg, .gif or .png of that name exists.
				string imgPath = LanguagePath + lang.Name + ".bmp";
				Bitmap bmp = new Bitmap(langImg);
				bmp.Save(imgPath, System.Drawing.Imaging.ImageFormat.Bmp);
			}


		}

		public void AddString(Language lang, string stringID, string stringValue)
		{

			string langStringsFile = LanguagePath + lang.Name + ".xml";

			// A missing file is first created with an empty strings root, in the encoding of the
			// language's code page, so the load below has a document to open.
			if (!System.IO.File.Exists(langStringsFile))
			{
				System.Xml.XmlTextWriter tW = new System.Xml.XmlTextWriter(langStringsFile, System.Text.Encoding.GetEncoding(lang.CodePage));
				tW.Formatting = System.Xml.Formatting.Indented;
				tW.WriteStartDocument();
				tW.WriteStartElement("strings");
				tW.WriteEndElement();
				tW.Flush();
				tW.Close();
			}


			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			dom.Load(langStringsFile);
			// An existing string with the same ID is overwritten in place, so an ID appears once
			// in the file.
			XmlElement stringElement = FindStringElement(dom, stringID);

			if (stringElement != null)
			{
				stringElement.InnerText = stringValue;
			}
			else
			{
				stringElement = dom.CreateElement("string");
				stringElement.SetAttribute("ID", stringID);
				stringElement.InnerText = stringValue;
				// The new element goes only under a top-level strings element.
				foreach (XmlNode n in dom.ChildNodes)
				{
					if (n.NodeType == XmlNodeType.Element && n.Name == "strings")
					{
						n.AppendChild(stringElement);
					}
				}
			}

			dom.Save(langStringsFile);
			dom = null;
		}


		public void AddStrings(Language lang, Hashtable langStrings, bool append)
		{
			string langStringsFile = LanguagePath + lang.Name + ".xml";

			// With append false the file is replaced by an empty strings root, so afterwards only
			// the entries passed in remain.
			if (!System.IO.File.Exists(langStringsFile) || !append)
			{
				System.Xml.XmlTextWriter tW = new System.Xml.XmlTextWriter(langStringsFile, System.Text.Encoding.GetEncoding(lang.CodePage));
				tW.Formatting = System.Xml.Formatting.Indented;
				tW.WriteStartDocument();
				tW.WriteStartElement("strings");
				tW.WriteEndElement();
				tW.Flush();
				tW.Close();
			}

			XmlDocument dom = new XmlDocument();
			dom.XmlResolver = null;
			dom.Load(langStringsFile);

			foreach (string stringID in langStrings.Keys)
			{
				// A null or empty value falls back to the ID itself; for example, key "Save" with
				// value "" is stored as Save.
				string stringValue = stringID;
				if (langStrings[stringID] != null && !string.IsNullOrEmpty((string)langStrings[stringID])) stringValue = (string)langStrings[stringID];

				XmlElement stringElement = FindStringElement(dom, stringID);

				if (stringElement != null)
				{
					stringElement.InnerText = stringValue;
				}
				else
				{
					stringElement = dom.CreateElement("string");
					stringElement.SetAttribute("ID", stringID);
					stringElement.InnerText = stringValue;
					foreach (XmlNode n in dom.ChildNodes)
					{
						if (n.NodeType == XmlNodeType.Element && n.Name == "strings")
						{
							n.AppendChild(stringElement);
						}
					}
				}
			}

			dom.Save(langStringsFile);
			dom = null;
		}


		/// <summary>
		/// Probes .jpg, .gif, .png, then .bmp for a file named after the language and returns the
		/// first path that exists, or an empty string.
		/// </summary>
		public string GetLangugeImage(Language lang)
		{
			string langImageFile = LanguagePath + lang.Name + ".jpg";
			if (System.IO.File.Exists(langImageFile)) return langImageFile;

			langImageFile = LanguagePath + lang.Name + ".gif";
			if (System.IO.File.Exists(langImageFile)) return langImageFile;

			langImageFile = LanguagePath + lang.Name + ".png";
			if (System.IO.File.Exists(langImageFile)) return langImageFile;


			langImageFile = LanguagePath + lang.Name + ".bmp";
			if (System.IO.File.Exists(langImageFile)) return langImageFile;

			return "";
		}

		public Hashtable GetLangStrings(Language lang)
		{
			if (lang == null) return new Hashtable();

			Hashtable retStrings = new Hashtable();
			string langStringsFile = LanguagePath + lang.Name + ".xml";

			// A null language or a missing file gives an empty table rather than an error.
			if (!System.IO.File.Exists(langStringsFile)) return retStrings;

			System.Xml.XmlTextReader rdr = new XmlTextReader(langStringsFile);
			rdr.XmlResolver = null;

			string stringID = string.Empty;
			// Streams the file: each string element's ID is held until the next text node, which
			// is stored under it. stringID is then reset, so text not preceded by a string element
			// is stored under the empty ID. For duplicate IDs the first value wins.
			while (rdr.Read())
			{
				if (rdr.NodeType == XmlNodeType.Element)
				{
					if (rdr.Name == "string")
					{
						stringID = rdr["ID"];
					}
				}
				else if (rdr.NodeType == XmlNodeType.Text)
				{
					string res = rdr.Value;
					if (!retStrings.ContainsKey(stringID)) retStrings.Add(stringID, res);
					stringID = string.Empty;
				}
			}

			rdr.Close();
			rdr = null;

			return retStrings;
		}

		public Language GetLanguage(string langName)
		{
			foreach (Language lng in m_Languages)
			{
				if (lng.Name == langName) return lng;
			}

			return null;
		}

		/// <summary>
		/// Reads only the children of a top-level Languages element; entries for which
		/// Language.FromXMLElemant returns null are skipped.
		/// </summary>
		private void LoadLanguages()
		{
			string langPath = LanguagePath + "Languages.xml";

			if (!File.Exists(langPath)) return;
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(langPath);

			foreach (XmlNode childNode in document.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element && childNode.Name == "Languages")
				{
					foreach (XmlNode nLang in childNode.ChildNodes)
					{
						Language language = Language.FromXMLElemant(nLang as XmlElement);
						if (language != null) m_Languages.Add(language);
					}
				}
			}
			document = null;

		}

		/// <summary>
		/// Linear search over every string element in the document; returns the first whose ID
		/// attribute matches exactly, or null.
		/// </summary>
		private static XmlElement FindStringElement(XmlDocument dom, string stringID)
		{
			foreach (XmlNode n in dom.GetElementsByTagName("string"))
			{
				XmlElement element = n as XmlElement;
				if (element != null && element.GetAttribute("ID") == stringID) return element;
			}
			return null;
		}

		#endregion
	}
}

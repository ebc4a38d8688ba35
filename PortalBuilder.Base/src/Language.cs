/*
 * Describes a language by name, encoding, code page, display name and locale ID, and exposes
 * number and date formatting from the matching CultureInfo. ToXML writes these five values as
 * child elements of a Language element, and FromXMLElemant reads the same layout back through the
 * five-argument constructor.
 */
using System.Xml;
using System.Globalization;


namespace PortalBuilder.Base
{
	public class Language : ILanguage
	{
		private int m_CodePage;
		private int m_LCID;
		private CultureInfo m_CultureInfo;
		private string m_Name = "";
		private string m_EncodingName = "";
		private string m_DispalyName="";


		/// <summary>
		/// This constructor leaves the locale ID at zero and sets no culture, so NumberFormat,
		/// DateTimeFormat and CultureInfo need an instance built with the five-argument
		/// constructor.
		/// </summary>
		public Language(string name, string encodingName, int codePage, string displayName)
		{
			m_Name = name ;
			m_EncodingName =encodingName;
			m_CodePage = codePage;
			m_DispalyName = displayName ;
			
		}
		public Language(string name, string encodingName, int codePage, string displayName, int lcid)
		:this (name,  encodingName,  codePage,  displayName) 
		{
			m_LCID = lcid;
			// A locale ID of zero picks the current culture at construction time, as when the LCID
			// element is missing from the XML; any other value must be a locale ID that
			// CultureInfo accepts, or its constructor throws.
			if (m_LCID != 0)
			{
				m_CultureInfo = new CultureInfo(m_LCID);

			}
			else
			{ 
                m_CultureInfo = System.Globalization.CultureInfo.CurrentCulture;
			}

		}
	

		#region ILanguage Members
		public string Name
		{
			get
			{
				return m_Name;
			}
		}
		
		public string EncodingName
		{
			get
			{
				return m_EncodingName;
			}
		}

		public int CodePage
		{
			get
			{
				return m_CodePage;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_DispalyName;
			}
		}

		public int LICD
		{
			get
			{
				return m_LCID;
			}
		}
		
		public System.Globalization.NumberFormatInfo NumberFormat
		{
			get
			{
				return m_CultureInfo.NumberFormat;
			}
		}
		
		public System.Globalization.DateTimeFormatInfo DateTimeFormat
		{
			get
			{
				return m_CultureInfo.DateTimeFormat;
			}
		}

		public CultureInfo CultureInfo
		{
			get
			{
				return m_CultureInfo;
			}
		}
		#endregion
		
		public override string ToString()
		{
			return Name;
		}

		#region from XML method
		/// <summary>
		///  Write Indo to XML
		/// </summary>
		/// <param name="xmlWriter"></param>
		public void ToXML(XmlWriter xmlWriter)
		{
			xmlWriter.WriteStartElement("Language");

			xmlWriter.WriteStartElement("Name");
			xmlWriter.WriteString(this.Name);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("EncodingName");
			xmlWriter.WriteString(this.EncodingName);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("CodePage");
			xmlWriter.WriteString(this.CodePage.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("DisplayName");
			xmlWriter.WriteString(this.DisplayName);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("LCID");
			xmlWriter.WriteString(this.LICD.ToString());
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
			
		}

		public static Language FromXMLElemant(XmlElement xmlElemnat)
		{
			Language language = null;
			// A null argument or an element with any other name returns null instead of throwing.
			if ((xmlElemnat != null) && (xmlElemnat.Name == "Language"))
			{
				string name="";
				string encodingName="";
				string codePage= "";
				string displayName = "";
				int LCID =0;

				// Parse child elemnet
				foreach (XmlNode node in xmlElemnat.ChildNodes)
				{
					// A comment or text node between elements is skipped.
					XmlElement elemnet = node as XmlElement;
					if (elemnet != null)
					{
						// Unknown child names are ignored, and a repeated element overwrites the
						// earlier value.
						switch (elemnet.Name)
						{
							case "Name":
								name = elemnet.InnerText;
								break;
							case "EncodingName":
								encodingName = elemnet.InnerText;
								break;
							case "CodePage":
								codePage = elemnet.InnerText;
								break;
							case "DisplayName":
								displayName = elemnet.InnerText;
								break;
							case "LCID":
								LCID = int.Parse(elemnet.InnerText);
								break;
						}
					}
				}
				
				// CodePage is parsed only here, so a missing or non-numeric CodePage element
				// throws FormatException; Name en with CodePage 1252 and no LCID element gives a
				// language on the current culture.
				language = new Language(name, encodingName, int.Parse(codePage), displayName, LCID);
			}

			return language;
		}
		#endregion
	}
}

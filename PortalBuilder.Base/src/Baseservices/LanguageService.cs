/*
 * Holds the current language and its string table and answers lookups by ID, falling back to the
 * ID itself. On initialization it reads the language name from the "LANGUAGE_MEMENTO" state
 * through the host's IMementoService, or uses the configured DefaultLanguage, and loads that
 * language. Each Load asks the host's ILanguageManager for the language and its strings, then
 * saves the choice back as a memento.
 */
using System;
using PortalBuilder.Base;
using System.Collections;

namespace PortalBuilder.Base.Baseservices
{
	[Serializable]
	public class LanguageService : AbstractService, ILanguageService
	{
		private Language m_Language;
		private Hashtable m_LangStrigs = new Hashtable();
		/// <summary>
		/// Used when the memento gives no language or reading it fails; DefaultLanguage in the
		/// config replaces it.
		/// </summary>
		private string m_DefaultLangName = "Macedonian";

		#region ctor

		public LanguageService()
		{
		}

		#endregion

		#region ILanguageService Members

		/// <summary>
		/// Initialize service overriden
		/// </summary>
		public override void InitilizeService(ConfigCollection config)
		{
			m_IsInitalized = true;
			base.InitilizeService(config);

			if (config != null)
			{
				if (config["DefaultLanguage"] != null)
				{
					m_DefaultLangName = (string)config["DefaultLanguage"];
				}

				

			}

			LoadLanguageFromMemnto();
			m_IsInitalized = true;
		}

		public virtual void Load(string langName)
		{
			ILanguageManager languageManager = null;
			IMementoService iMementoService = null;

			IServiceHostProvider serviceHost = this;
			if (serviceHost != null)
			{
				languageManager = (ILanguageManager)serviceHost.Services.GetService(typeof(ILanguageManager));
				iMementoService = (IMementoService)serviceHost.Services.GetService(typeof(IMementoService));

			}


			// Clearing before the lookup leaves an empty table when the name is unknown. A caller
			// still holding the earlier table from Strings sees it emptied, because a found
			// language replaces the reference instead.
			m_LangStrigs.Clear();

			m_Language = languageManager.GetLanguage(langName);
			if (m_Language != null)
			{
				m_LangStrigs = languageManager.GetLangStrings(m_Language);
			}

			if (iMementoService != null)
			{
				// Saving on every load keeps the stored name in step with the language in use, so
				// the next initialization loads it again.
				iMementoService.SaveMemento(this.CreateMemento());
			}

		}

		public Language Language
		{
			get
			{
				return m_Language;
			}
		}

		/// <summary>
		/// Unknown IDs, including every ID while no language is loaded, return the ID itself; for
		/// example, GetString("Save") gives "Save".
		/// </summary>
		public string GetString(string stringID)
		{
			string str = m_LangStrigs[stringID] as string;
			if (str == null)
				str = stringID;

			return str;
		}

		public string GetLanguageImagePath()
		{
			ILanguageManager languageManager = null;
			IServiceHostProvider serviceHost = this;
			if (serviceHost != null)
			{
				languageManager = (ILanguageManager)serviceHost.Services.GetService(typeof(ILanguageManager));
			}
			return languageManager.GetLangugeImage(m_Language);
		}

		/// <summary>
		/// Get Language strings
		/// </summary>
		public System.Collections.Hashtable Strings
		{
			get
			{
				return m_LangStrigs;
			}
		}

		#endregion

		#region Pravatni meni

		private void LoadLanguageFromMemnto()
		{

			try
			{
				IMementoService mementoService = null;
				IServiceHostProvider serviceHost = this;
				if (serviceHost != null)
				{
					mementoService = (IMementoService)serviceHost.Services.GetService(typeof(IMementoService));

				}

				IMementoState mementoState = null;
				if (mementoService != null)
					mementoState = mementoService.GetMemento("LANGUAGE_MEMENTO");

				string langName = m_DefaultLangName;

				try
				{
					if (mementoState != null)
					{
						// A state without this value throws here and is handled like a missing
						// state: the default name is used.
						langName = mementoState.GetValue("CURENT_LANGUAGE").ToString();
					}
					else
					{
						langName = m_DefaultLangName;
					}
				}
				catch
				{
					langName = m_DefaultLangName;
				}
				finally
				{

					// Placed in finally so some language is loaded whatever the memento held;
					// errors from Load itself reach the outer catch and are shown in a message
					// box.
					this.Load(langName);
				}
			}
			catch (Exception er)
			{
				System.Windows.Forms.MessageBox.Show(er.ToString(), "LoadLanguageFromMemnto");
			}

		}

		private IMementoState CreateMemento()
		{
			MementoState mementoState = new MementoState("LANGUAGE_MEMENTO");

			if (m_Language == null)
			{
				// With no language loaded the stored name is "Default", the same name
				// LanguageManager.LoadLanguages uses when the folder lists no languages.
				mementoState.AddValue("CURENT_LANGUAGE", "Default");
			}
			else
			{
				mementoState.AddValue("CURENT_LANGUAGE", m_Language.Name);
			}

			return mementoState;
		}


		#endregion Kraj na privatni metodi


	}
}

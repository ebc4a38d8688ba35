/*
 * Declares three localisation contracts. ILanguage exposes a language's culture data, including
 * its number and date formats, code page and encoding name. ILanguageManager holds the known
 * languages together with their images and string tables, and loads them from a path.
 * ILanguageService loads one language by name and looks up its strings by ID.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Defines ILanguage interrface
    /// dealing with language   
    /// </summary>
    public interface ILanguage
    {
        String Name { get; }
        String EncodingName { get; }
        int CodePage { get; }
        String DisplayName { get; }
        int LICD { get; }
        NumberFormatInfo NumberFormat { get; }
        DateTimeFormatInfo DateTimeFormat { get; }
    }

    /// <summary>
    /// Defines ILanguageManager interface
    /// language manager interface  
    /// </summary>
    public interface ILanguageManager
    {
        /// <summary>
        /// An untyped ArrayList, so each item comes back as object and needs a cast.
        /// </summary>
        ArrayList Languages { get; }
        void AddLanguage(Language lang, Image langImg);
        void AddString(Language lang, String stringID, String stringValue);
        String GetLangugeImage(Language lang);
        Hashtable GetLangStrings(Language lang);
        Language GetLanguage(String langName);
        void LoadLanguages(String path);
        void AddStrings(Language lang, Hashtable langStrings, bool append);
    }

    /// <summary>
    /// Defines ILanguageService inteface
    /// Language service inteface   
    /// </summary>
    public interface ILanguageService
    {
        void Load(String langName);
        Language Language { get; }
        String GetString(String stringID);
        String GetLanguageImagePath();
        Hashtable Strings { get; }
    }
}

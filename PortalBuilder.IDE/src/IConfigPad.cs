using System;
using System.Windows.Forms;
using System.Drawing;

namespace PortalBuilder.IDE
{
    /// <summary>
    /// A settings page shown in ConfigPadsTree, where Title becomes its node text.
    /// </summary>
    public interface IConfigPad :IDisposable 
    {
        /// <summary>
        /// Pad Titel
        /// </summary>
        string Title { get;  }

        /// <summary>
        /// Pad Icon
        /// </summary>
        Bitmap Icon { get; }

        /// <summary>
        /// liefert das zugrundeliegende Control
        /// </summary>
        Control Control { get;  }

        /// <summary>
        /// erzeugt die Grafische Darstellung des Inhaltes neu
        /// </summary>
        void RedrawContent();

        /// <summary>
        /// Initialisiert
        /// </summary>
        void Initialize();
        /// <summary>
        /// schließt und zerstört den PadContent
        /// </summary>
        void Close();

        bool Applay();
        void Cancel();
        /// <summary>
        /// Speichert ggf. verwendete Resourcen (IsDirty = true)
        /// </summary>
        bool Save();

        /// <summary>
        /// wechsel bei Bearbeitung
        /// </summary>
        bool isDirty { get; }

        /// <summary>
        /// Gibt zurück ob der Pad initialisiert wurde
        /// </summary>
        bool IsInitialize { get; }

        event EventHandler DirtyChanged;

        string Description { get;  }
        /// <summary>
        /// Sort key for ConfigPadCollection.Compare; lower values come first.
        /// </summary>
        int Index { get; }
    }
}

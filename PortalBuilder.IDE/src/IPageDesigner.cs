using CalriVio.Model;

namespace PortalBuilder.IDE
{
    /// <summary>
    /// Adds page handling to a model designer: new, open, save, zoom, preview and inserting
    /// elements.
    /// </summary>
    public interface IPageDesigner :IModelDesigner 
    {
        #region PublicMethodes
        
        /// <summary>
        /// erstellt eine neue leere Seite 
        /// löst Exeption aus, wenn aktive , bereits verwendet wird 
        ///  zuvor speichern ist dann erfordelich
        /// </summary>
        void NewPage();

        /// <summary>
        /// öffne eine vorhandene Seite und stellt die unterschiedlichen Elementgruppen grafisch dar
        /// aktive Seite wird vorher geschlossen
        /// </summary>
        void OpenPage();
        /// <summary>
        /// Overload that opens the given file directly.
        /// </summary>
        void OpenPage(string FileName);

        /// <summary>
        /// speichern der aktiven Seite
        /// </summary>
        void SavePage();
        /// <summary>
        /// Speichern auf anderen Namen
        /// </summary>
        void SaveAsPage();

        /// <summary>
        /// Setzt die Zoomwerte für die aktive Seite
        /// </summary>
        /// <param name="Zoom"></param>
        void SetZoom(double Zoom);

        /// <summary>
        /// startet die Präsentaion / Vorschau / WebFormAnsicht 
        /// </summary>
        void StartPresentation();

        /// <summary>
        /// Inserts a model element into the active page.
        /// </summary>
        void InsertElement(IInfoElement Element);

        #endregion

     }
}

namespace PortalBuilder.IDE
{
    /// <summary>
    /// Toolbox pad whose groups are added by name and can be shown or hidden one at a time or all
    /// disabled at once.
    /// </summary>
    public interface IToolBoxPad : IPadContent
    {
        /// <summary>
        /// fügt der `Toolbox ein Element mit den Defaulteinstellungen ein
        /// </summary>
        void Add(IToolboxItem item);

        /// <summary>
        /// fügt eine Gruppe in die Toolbox ein
        /// </summary>
        void Add(string groupName);

        /// <summary>
        /// schaltet eine Gruppe Anzeigen bzw ausblenden
        /// </summary>
        void EnableGroup(string groupName, bool enable);

        /// <summary>
        /// schaltet alle Gruppen aus (für im Designer verwendet)
        /// </summary>
        void DisableAllGroups();
    }
}

using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Defines IMenuCommand interface
    /// Interfaci that must be implemented by
    /// menu command instance
    /// </summary>
    public interface IMenuCommand : ICommand
    {
        #region Events and Event fields
        /// <summary>
        /// Property Changed Event
        /// <see cref="IMenuCommand"/>
        /// </summary>
        event PropertyChangeDelegate PropertyChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        String Text { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        String Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        Boolean IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        Boolean IsChecked { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        Int32 Index { get; set; }

        /// <summary>
        /// Gets or sets the image ID.
        /// </summary>
        /// <value>The image ID.</value>
        String ImageID { get; set; }

        /// <summary>
        /// Called when popup.
        /// </summary>
        void OnPopup();

        /// <summary>
        /// Called when parent popup.
        /// </summary>
        void OnParentPopup();

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        Image Icon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [begin seperator].
        /// </summary>
        /// <value><c>true</c> if [begin seperator]; otherwise, <c>false</c>.</value>
        Boolean BeginSeparator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [end seperator].
        /// </summary>
        /// <value><c>true</c> if [end seperator]; otherwise, <c>false</c>.</value>
        Boolean EndSeparator { get; set; }
        #endregion
    }

    /// <summary>
    /// Defines IMenuFactory interface
    /// Factory that creates menu items and dropdown menu items
    /// </summary>
    public interface IMenuFactory
    {
        /// <summary>
        /// Creates the menu item.
        /// </summary>
        /// <param name="iMenuCommand">The i menu command.</param>
        /// <returns></returns>
        ToolStripMenuItem CreateMenuItem(IMenuCommand iMenuCommand);

        /// <summary>
        /// Cretates the contex menu.
        /// </summary>
        /// <returns></returns>
        ContextMenuStrip CretateContexMenu();

        /// <summary>
        /// Creates the separator.
        /// </summary>
        /// <returns></returns>
        ToolStripItem CreateSeparator();
    }
}

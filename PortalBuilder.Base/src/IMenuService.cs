/*
 * Contract for a menu service that registers menu commands under string paths. Commands can come
 * from an instance, a type with an index, an attribute, or a whole assembly. The service builds
 * main menus and context menus from those paths, and the context-menu methods also take an owner
 * object. The menu factory it uses is a settable property.
 */
namespace PortalBuilder.Base
{
    using System;
    using System.Windows.Forms;
    using PortalBuilder.Base.Factory;
    using System.Reflection;
    using System.Drawing;

    public interface IMenuService
    {
        void AddMenuCommand(string path, IMenuCommand iMenuCommand);
        void AddMenuCommand(string path, Type type, int index);
        void AddMenuCommand(oXMenuItemAttribute menuAttribute, Type type);

        MenuStrip BuildMainMenu(string path);

        ContextMenuStrip BuildContexMenu(string path, object owner);

        IMenuCommand FindMenuCommandByPath(string path);

        void AddMenuCommand(Assembly asm);

        void ShowContextMenu(string path, object owner, Control parentControl);
        void ShowContextMenu(string path, object owner, Control parentControl, Point point);

        #region public IMenuFactory MenuFactory {get; set;}

        IMenuFactory MenuFactory { get; set; }
    
        #endregion
    }
}

/*
 * Builds the Tools menu and its Language submenu, which lists each language known to the language
 * manager as a checkable item. An item starts checked when its display name matches the value
 * stored under the current user's registry key. Running an item toggles its check and, once
 * checked, writes its name to that same value. It then raises CheckedChanged, and the submenu
 * builder unchecks every other item so at most one stays checked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using Microsoft.Win32;
using CalriVio.Services;

namespace obleRix.Workspace
{
    [oXMenuItem("PortalBuider\\MainMenu\\Tools\\", 9)]
    public class ToolsMenu : AbstractMenuCommand
    {
        public ToolsMenu()
        {
            m_Path = "PortalBuider\\MainMenu\\Tools\\";
            m_Index = 9;
            this.m_Text = CalriVio.Services.cydeNex.Language.GetString("STR_TOOLS_MENU");
        }
        public override object Run()
        {
            return null;
        }
    }

    [oXMenuItem("PortalBuider\\MainMenu\\Tools\\Language\\", 4)]
    public class ToolsLanguageMenu : AbstractSubmenuBuilder
    {
        public ToolsLanguageMenu()
        {
            m_Path = "PortalBuider\\MainMenu\\Tools\\Language\\";
            m_Index = 4;
            this.m_Text = CalriVio.Services.cydeNex.Language.GetString("STR_LANGUAGE");
        }
        public override object Run()
        {
            return null;
        }

        #region IMenuCommand Members
        /// <summary>
        /// Items from the latest BuildSubmenu call; menu_CheckedChanged walks this list, so it must
        /// hold the same instances that were returned to the menu.
        /// </summary>
        List<IMenuCommand> commands;
        public override IMenuCommand[] BuildSubmenu(object owner)
        {
            if(commands != null) commands.Clear();
            commands = new List<IMenuCommand>();

            ILanguageManager languageManager = (ILanguageManager)CalriVio.Services.ixraNorServices.Services.GetService(typeof(ILanguageManager));
            LanguageMenu menu;
            foreach (ILanguage language in languageManager.Languages)
            {
                menu = new LanguageMenu();
                menu.Text = language.DisplayName;
                // The stored name is read again for each language; when nothing is stored, no item
                // matches and none starts checked.
                if (language.DisplayName == GetLanguageDisplayName())
                {
                    menu.IsChecked = true;
                }

                menu.CheckedChanged += new EventHandler(menu_CheckedChanged);
                commands.Add(menu);
            }

            return commands.ToArray();
        }

        /// <summary>
        /// Keeps the check exclusive: when the sender has just become checked, every other item in
        /// the list is unchecked, while unchecking an item leaves the others as they are.
        /// </summary>
        void menu_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as LanguageMenu).IsChecked == true)
            {
                foreach (LanguageMenu command in commands)
                {
                    if (command != sender) command.IsChecked = false;
                }
            }
        }
        #endregion
        private const string REG_ENTRY_NAME = "Language";
        private const string REGISTRY_PATH = @"Software\ZalmeDor\CalriVio\";
        /// <summary>
        /// Returns string.Empty when the key does not exist and null when the key exists without
        /// the value; the key is closed in finally even if the read throws.
        /// </summary>
        private string GetLanguageDisplayName()
        {
            string displayName = string.Empty;

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(REGISTRY_PATH);
            try
            {
                if (rk != null)
                {
                    displayName = (string)rk.GetValue(REG_ENTRY_NAME);
                }
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return displayName;
        }
    }

    public class LanguageMenu : AbstractMenuCommand
    {
        private const string REG_ENTRY_NAME = "Language";
        private const string REGISTRY_PATH = @"Software\ZalmeDor\CalriVio\";
        /// <summary>
        /// The check flips first, so a checked item becomes unchecked without touching the
        /// registry, and only a newly checked item saves its Text as the language.
        /// </summary>
        public override object Run()
        {
            IsChecked = !IsChecked;
            if (IsChecked == true)
            {
                SetLanguage(this.Text);
            }

            if (CheckedChanged != null)
                CheckedChanged(this, EventArgs.Empty);

            return null;
        }
        public event EventHandler CheckedChanged;

        #region Private methods
        /// <summary> Save the selected language name to the registry </summary>
        /// <param name="langName">Selected language name</param>
        private void SetLanguage(string langName)
        {
            // CreateSubKey opens the key or creates it when missing, so the value can be written
            // on first use.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(REGISTRY_PATH);
            try
            {
                if (rk != null)
                {
                    rk.SetValue(REG_ENTRY_NAME, langName);
                }
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }
        #endregion
    }
}

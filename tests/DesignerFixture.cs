using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalriVio.Services;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The designer started once for the "Designer" collection the way Program.Main starts it: the
    /// add-ins whose manifests lie beside the tests read and built, the Properties pad shown, the
    /// workspace prepared and its window shown. Texts holds the texts of the language loaded then.
    /// </summary>
    public class DesignerFixture : IDisposable
    {
        public IWorkspace Workspace { get; private set; }
        public Hashtable Texts { get; private set; }

        public DesignerFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Mono's file dialogs open in the folder they showed last, kept in ~/.mono/mwf_config;
            // one deleted since stops them with a message box, so they start in the tests' folder.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                .Invoke(null, new object[] { "FileDialog", "LastFolder", dir });
            // The test host is not PortalBuilder.exe, so the designer's language folder is named.
            ILanguageManager languages = (ILanguageManager)ixraNorServices.Services.GetService(typeof(ILanguageManager));
            languages.LoadLanguages(Path.Combine(dir, "Language", "PortalBuilder"));
            PortalAddingManager.Manager.AddinPath = dir;
            PortalAddingManager.Manager.ReadAddins();
            PortalAddingManager.Manager.BuildAddins();

            Workspace = oXWorkSpace.WorkSpace;
            Workspace.ShowPad(new obleRix.PropertyGridPad.ucPropertyGridPad());
            Workspace.PrepareToShow();
            Workspace.MainForm.Show();
            Application.DoEvents();
            Texts = new Hashtable(cydeNex.Language.Strings);
        }

        public void Dispose()
        {
            Workspace.MainForm.Close();
            Workspace.Dispose();
        }
    }

    [CollectionDefinition("Designer")]
    public class DesignerCollection : ICollectionFixture<DesignerFixture>
    {
    }

    /// <summary>
    /// Finds top-level windows by name and asks one to close, as a window manager's close button
    /// does (WM_DELETE_WINDOW).
    /// </summary>
    public static class X11
    {
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        private struct ClientMessageEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display;
            public IntPtr window;
            public IntPtr message_type;
            public int format;
            public IntPtr l0, l1, l2, l3, l4;
        }

        [DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11")] private static extern int XFree(IntPtr data);
        [DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref ClientMessageEvent e);

        public static List<IntPtr> Windows(string name)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero), root, parent, children, title;
            int count;
            List<IntPtr> found = new List<IntPtr>();
            XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
            for (int i = 0; i < count; i++)
            {
                IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                if (XFetchName(display, window, out title) != 0)
                {
                    if (Marshal.PtrToStringAnsi(title) == name)
                        found.Add(window);
                    XFree(title);
                }
            }
            XFree(children);
            XCloseDisplay(display);
            return found;
        }

        public static void Close(IntPtr window)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            ClientMessageEvent message = new ClientMessageEvent();
            message.type = 33; // ClientMessage
            message.window = window;
            message.message_type = XInternAtom(display, "WM_PROTOCOLS", false);
            message.format = 32;
            message.l0 = XInternAtom(display, "WM_DELETE_WINDOW", false);
            XSendEvent(display, window, false, IntPtr.Zero, ref message);
            XCloseDisplay(display);
        }
    }
}

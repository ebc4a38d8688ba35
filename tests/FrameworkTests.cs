/*
 * Unit tests that drive the base framework services one at a time: addin manifests, language
 * files, mementos, the log, menus built from attributed command classes, the command factory, undo
 * and redo, the queuer thread, remoting, and the provider manager. The small types at the top are
 * fixtures for those tests: an assembly-level addin attribute that counts its builds, three menu
 * commands placed by path attributes, a queuer subclass, a remotable echo object and a
 * change-notifying shape. Tests that change process-wide singletons, such as the addin manager or
 * the language service, save the old state and put it back in finally blocks. That way later tests
 * in the shared Designer collection find those singletons as they were.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CalriVio.Services;
using PortalBuilder.Base;
using PortalBuilder.Base.Baseservices;
using PortalBuilder.Base.Inercept;
using PortalBuilder.Base.Undo;
using Xunit;

[assembly: Tests.ProbeAddin]

namespace Tests
{
    /// <summary>Counts its builds in the domain's data, whichever copy of this assembly runs it.</summary>
    public class ProbeAddin : AddinAttribute
    {
        /// <summary>
        /// An unset slot yields null, which ?? turns into 0, so the first build in a domain stores
        /// 1. The addin test resets the slot to 0 first and then expects exactly 1 after
        /// BuildAddins.
        /// </summary>
        public override void BildItems()
        {
            AppDomain.CurrentDomain.SetData("ProbeAddin", (int)(AppDomain.CurrentDomain.GetData("ProbeAddin") ?? 0) + 1);
        }
    }

    /// <summary>
    /// Save and Close sit under this item because their paths extend this one. The menu test
    /// expects a separator, then Save, then Close, which matches their second arguments of 0 and 1.
    /// </summary>
    [oXMenuItem("Probe\\MainMenu\\File\\", 0)]
    public class ProbeFileMenu : AbstractMenuCommand
    {
        public ProbeFileMenu() { Text = "File"; }
        public override object Run() { return null; }
    }

    [oXMenuItem("Probe\\MainMenu\\File\\Save\\", 0)]
    public class ProbeSaveMenu : AbstractMenuCommand
    {
        public static bool CanSave;
        /// <summary>
        /// BeginSeparator is what puts the separator at index 0 of File's drop-down, which gives
        /// that drop-down three entries in the menu test. Save starts disabled, and only the popup
        /// changes that.
        /// </summary>
        public ProbeSaveMenu() { Text = "Save"; IsEnabled = false; BeginSeparator = true; }
        /// <summary>
        /// CanSave is read only when the parent pops up. Setting it after the menu is built but
        /// before the menu is shown is enough to enable the context-menu entry.
        /// </summary>
        public override void OnParentPopup() { IsEnabled = CanSave; }
        /// <summary>
        /// The non-null result lets the command-factory test tell that this command really ran.
        /// </summary>
        public override object Run() { return "saved"; }
    }

    [oXMenuItem("Probe\\MainMenu\\File\\Close\\", 1)]
    public class ProbeCloseMenu : AbstractMenuCommand
    {
        public ProbeCloseMenu() { Text = "Close"; }
        public override object Run() { return null; }
    }

    /// <summary>Queues two items under one signal, as a merged wake-up sees them.</summary>
    public class BatchQueuer : CQueuer<string>
    {
        /// <summary>
        /// Holding the lock over both steps keeps the worker from taking the first item before the
        /// second is queued. The worker therefore meets the throwing "bad" item and the "good" one
        /// in the same batch.
        /// </summary>
        public void AddBoth(string first, string second)
        {
            lock (m_Queue) { m_Queue.Enqueue(first); AddQue(second); }
        }
    }

    /// <summary>
    /// Deriving from MarshalByRefObject makes remoting give clients a proxy, so Say runs on the
    /// server side instead of on a copied object.
    /// </summary>
    public class Echo : MarshalByRefObject
    {
        public string Say(string text) { return "echo " + text; }
    }

    /// <summary>
    /// A minimal model for the undo test. It never vetoes a change and reports the old and new
    /// values, which UndoRedoManager records after AddObject.
    /// </summary>
    public class Shape : INotifyPropertyChange
    {
        private int m_Width;
        public event PropertyChangingHandler PropertyChanging;
        public event PropertyChangedHandler PropertyChanged;
        public int Width
        {
            get { return m_Width; }
            // The event fires even when the value is unchanged. The undo test sets 5 twice and
            // still expects a single undo level.
            set { int old = m_Width; m_Width = value; FirePropertyChanged("Width", old, value); }
        }
        /// <summary>
        /// Returns true for every call, so no change is ever refused.
        /// </summary>
        public bool FirePropertyChanging(string property, object oldValue, object newValue) { return true; }
        public void FirePropertyChanged(string property, object oldValue, object newValue)
        {
            // Raised only when someone has subscribed. Without that check, setting Width on a
            // shape nobody watches would throw a null reference.
            if (PropertyChanged != null) PropertyChanged(this, new PortalBuilder.Base.Inercept.PropertyChangedEventArgs(property, oldValue, newValue));
        }
    }

    public static class Dirs
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits with no hyphens, so each call gets a new folder
        /// under the temp path. The folders are not deleted afterwards.
        /// </summary>
        public static string New()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// Tests in one xUnit collection do not run in parallel. This matters here because they share
    /// process-wide services and files with the designer and player tests.
    /// </summary>
    [Collection("Designer")]
    public class FrameworkTests
    {
        [Fact]
        public void AddinManagerReadsManifestsBuildsThemAndRefusesABadOne()
        {
            string dir = Dirs.New();
            string self = typeof(ProbeAddin).Assembly.Location;
            // The manifest names this test assembly as its runtime and requires an assembly that
            // does not exist. The test still expects the addin to be read, so the missing
            // requirement does not reject it.
            File.WriteAllText(Path.Combine(dir, "probe.pbaddin"),
                "<AddIn Name='Probe' Author='me' Version='1.0' Description='probe'><Runtime><Import assembly='" + Path.GetFileName(self) + "'/></Runtime>" +
                "<Requires><Assemblies><Import assembly='missing.dll'/></Assemblies></Requires></AddIn>");
            // The assembly is copied beside the manifest because the runtime path is expected to
            // resolve against the manifest's own folder, as the RuntimeAssemblies check shows.
            File.Copy(self, Path.Combine(dir, Path.GetFileName(self)));
            IPortalAddinManager manager = PortalAddingManager.Manager;
            string oldPath = manager.AddinPath;
            manager.AddinPath = dir;
            // Clearing the singleton's list first means Assert.Single sees only the probe addin.
            manager.Addins.Clear();
            try
            {
                manager.ReadAddins();
                PixelAddin addin = (PixelAddin)Assert.Single(manager.Addins);
                Assert.Equal("Probe", addin.Name);
                Assert.Equal(Path.Combine(dir, Path.GetFileName(self)), addin.Runtime.RuntimeAssemblies[0]);
                // Resetting the counter makes the later count of 1 come from this BuildAddins
                // alone.
                AppDomain.CurrentDomain.SetData("ProbeAddin", 0);
                manager.BuildAddins();
                Assert.Equal(1, AppDomain.CurrentDomain.GetData("ProbeAddin"));

                // A manifest with no Runtime section is added to the same folder. Reading the
                // folder again is then expected to throw, with the invalid-addin message.
                File.WriteAllText(Path.Combine(dir, "bad.pbaddin"), "<AddIn Name='Bad' Author='me' Version='1.0'/>");
                Exception error = Assert.Throws<Exception>(() => manager.ReadAddins());
                Assert.Contains("Invalid addin file!", error.Message);
            }
            finally
            {
                // The addin list and path are restored even when an assertion fails, so other
                // tests see the usual addin folder.
                manager.Addins.Clear();
                manager.AddinPath = oldPath;
            }
        }

        [Fact]
        public void LanguageFilesGiveTextsAndUnknownIdsFallBack()
        {
            string dir = Dirs.New();
            // Comments are placed in the language list at both levels. The test therefore also
            // checks that the loader steps over non-element nodes.
            File.WriteAllText(Path.Combine(dir, "Languages.xml"), "<Languages><!-- one --><Language><!-- test --><Name>Test</Name><EncodingName>utf-8</EncodingName><CodePage>65001</CodePage><DisplayName>Test</DisplayName><LCID>0</LCID></Language></Languages>");
            File.WriteAllText(Path.Combine(dir, "Test.xml"), "<strings><string ID=\"STR_HELLO\">Hello</string></strings>");
            ILanguageManager languages = (ILanguageManager)ixraNorServices.Services.GetService(typeof(ILanguageManager));
            ILanguageService language = (ILanguageService)ixraNorServices.Services.GetService(typeof(ILanguageService));
            // The current language is kept so the finally block can switch back to it.
            string designerLanguage = language.Language.Name;
            // Loading a folder that holds one language makes that language the current one, as the
            // next assertion expects.
            languages.LoadLanguages(dir);
            try
            {
                Assert.Equal("Test", language.Language.Name);
                Assert.Equal("Hello", language.GetString("STR_HELLO"));
                // An unknown id comes back as itself instead of as null or an error.
                Assert.Equal("STR_NONE", language.GetString("STR_NONE"));

                // A separate manager, configured only through LanguagePath, must read the same
                // folder without relying on the shared service.
                LanguageManager configured = new LanguageManager();
                ConfigCollection config = new ConfigCollection();
                config["LanguagePath"] = dir;
                configured.InitilizeService(config);
                Assert.Equal("Hello", configured.GetLangStrings(configured.GetLanguage("Test"))["STR_HELLO"]);
            }
            finally
            {
                // Restores the designer's usual language folder and language for the tests that
                // look texts up by id.
                languages.LoadLanguages(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "PortalBuilder"));
                language.Load(designerLanguage);
            }
        }

        [Fact]
        public void MementoIsWrittenToMementoXmlAndReadBack()
        {
            MementoService first = new MementoService();
            // A null configuration is accepted. Memento.xml is expected in the base directory once
            // UnloadService has run.
            first.InitilizeService(null);
            MementoState state = new MementoState("TEST_MEMENTO");
            state.AddValue("Width", 640);
            first.SaveMemento(state);
            first.UnloadService();
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Memento.xml")));

            // A fresh service instance shows that the value of 640 came back from the file, not
            // from memory. An unknown key gives null.
            MementoService second = new MementoService();
            second.InitilizeService(null);
            Assert.Equal(640, second.GetMemento("TEST_MEMENTO").GetValue("Width"));
            Assert.Null(second.GetMemento("NO_SUCH_MEMENTO"));
        }

        [Fact]
        public void LogServiceWritesItsTextFile()
        {
            ILogService log = (ILogService)ixraNorServices.Services.GetService(typeof(ILogService));
            log.Warning("disk nearly full");
            // The log is expected at the root of the path that holds the base directory, with each
            // message written after "Message: ".
            string text = File.ReadAllText(Path.Combine(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory), "oXLog.txt"));
            Assert.Contains("Message: disk nearly full", text);
        }

        [Fact]
        public void MenuServiceBuildsMenusFromCommandsAndEnablesThemOnPopup()
        {
            MenuService menus = new MenuService();
            menus.InitilizeService(null);
            // Registers the attributed commands of this assembly, which include the three probe
            // commands.
            menus.AddMenuCommand(typeof(ProbeFileMenu).Assembly);
            // The prefix picks the Probe tree, whose only top-level item is File.
            MenuStrip strip = menus.BuildMainMenu("Probe\\MainMenu\\");
            ToolStripMenuItem file = (ToolStripMenuItem)Assert.Single(strip.Items);
            Assert.Equal("File", file.Text);
            Assert.Equal(3, file.DropDownItems.Count);
            Assert.IsType<ToolStripSeparator>(file.DropDownItems[0]);
            Assert.Equal("Close", file.DropDownItems[2].Text);
            ToolStripMenuItem save = (ToolStripMenuItem)file.DropDownItems[1];
            // Save is still disabled because its parent has not popped up yet.
            Assert.False(save.Enabled);
            Assert.IsType<ToolStripSeparator>(menus.MenuFactory.CreateSeparator());

            // Built from File's path, the context menu holds File's children, with the test
            // instance as their owner.
            ContextMenuStrip context = menus.BuildContexMenu("Probe\\MainMenu\\File\\", this);
            ProbeSaveMenu.CanSave = true;
            // Showing the menu runs the popup, which reads CanSave. Index 1 is Save, after the
            // separator.
            context.Show(new System.Drawing.Point(0, 0));
            Assert.True(context.Items[1].Enabled);
            // The owner given to BuildContexMenu is handed on to the command item.
            Assert.Equal(this, ((ICommand)context.Items[1]).Owner);
            context.Close();
        }

        [Fact]
        public void CommandFactoryRunsRegisteredCommandsAndRefusesUnknownOnes()
        {
            ICommandFactory factory = new DefaultCommandFactory();
            factory.AddCommand("Save", typeof(ProbeSaveMenu));
            // The name maps to ProbeSaveMenu, and Run's result "saved" is what comes back.
            Assert.Equal("saved", factory.ExecudeCommand("Save", null));
            // An unregistered name throws, and so does registering a type that is not a command.
            Assert.Throws<Exception>(() => factory.ExecudeCommand("Nothing", null));
            Assert.Throws<Exception>(() => factory.AddCommand("Bad", typeof(string)));
        }

        [Fact]
        public void UndoRedoManagerRestoresPropertyChanges()
        {
            Shape shape = new Shape();
            UndoRedoManager manager = new UndoRedoManager();
            manager.AddObject(shape);
            shape.Width = 5;
            // Setting the same value again is expected to add no undo level.
            shape.Width = 5;
            Assert.Equal(1, manager.UndoLevel);

            // Undo restores the old value of 0 that the change reported.
            manager.Undo();
            Assert.Equal(0, shape.Width);
            Assert.True(manager.AllowRedo);
            manager.Redo();
            Assert.Equal(5, shape.Width);
            // Redo brings the level back to 1 instead of adding a new level.
            Assert.Equal(1, manager.UndoLevel);

            manager.Undo();
            // The new change of 7 comes after the Undo. Redo must not overwrite it with the undone
            // 5.
            shape.Width = 7;
            manager.Redo();
            Assert.Equal(7, shape.Width);
        }

        [Fact]
        public void QueuerGoesOnAfterAHandlerThrows()
        {
            System.Threading.ManualResetEvent good = new System.Threading.ManualResetEvent(false);
            BatchQueuer queue = new BatchQueuer();
            // The handler throws on "bad" and signals only on "good", so the event is set only if
            // the worker survives the exception.
            queue.OnQue += (sender, item) => { if (item == "bad") throw new InvalidOperationException(item); good.Set(); };
            queue.Start();
            queue.AddBoth("bad", "good");
            // The wait is capped at five seconds, so a stopped worker fails the test instead of
            // hanging it.
            Assert.True(good.WaitOne(5000));
            queue.Dispose();
        }

        [Fact]
        public void RemoteObjectIsPublishedOverTcpAndReached()
        {
            // SingleCall makes the server create a new Echo for each call that arrives through the
            // proxy.
            ServerRemoteObject<Echo> server = new ServerRemoteObject<Echo>("tcp", "127.0.0.1", 19876, "Echo",
                System.Runtime.Remoting.WellKnownObjectMode.SingleCall, ObjectActivationType.ServerActivate);
            server.RegisterRemoteObject();
            ClientRemoteObject<Echo> client = new ClientRemoteObject<Echo>("tcp", "127.0.0.1", 19876, "Echo", ObjectActivationType.ServerActivate);
            Assert.Equal("echo hi", client.RemoteObj.Say("hi"));

            // The same round trip is repeated over HTTP on another port and URI.
            new ServerRemoteObject<Echo>("http", "127.0.0.1", 19877, "EchoHttp",
                System.Runtime.Remoting.WellKnownObjectMode.SingleCall, ObjectActivationType.ServerActivate).RegisterRemoteObject();
            Assert.Equal("echo hi", new ClientRemoteObject<Echo>("http", "127.0.0.1", 19877, "EchoHttp", ObjectActivationType.ServerActivate).RemoteObj.Say("hi"));
        }

        [Fact]
        public void DBProviderManagerIsAttachedOnce()
        {
            AbstractDBProviderManager providers = new AbstractDBProviderManager();
            // The static manager keeps the first attachment and refuses a second one with an
            // exception.
            DBProviderManager.AttachDBProviderManager(providers);
            Assert.Same(providers, DBProviderManager.DBProviders);
            Assert.Throws<Exception>(() => DBProviderManager.AttachDBProviderManager(new AbstractDBProviderManager()));
        }
    }
}

/*
 * Tests of the player engine and its parts. Packages are built as zipped saved pages, a settings
 * file points the engine at a new watched folder, and the engine starts with its private timers
 * shortened to half a second. The engine tests ease the wait by polling a condition every 50 ms
 * while pumping WinForms messages, then end with Escape, which closes the form and disposes the
 * engine. Further tests cover the licence check, the player run as its own process, two page
 * changes at once, the extended file watcher and the error page.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalriVio.Page;
using CalriVio.Server;
using CalriVio.Server.Utils;
using CalriVio.ZipLib;
using PortalBuilder.LicenseManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the Designer collection, so no other test runs while the settings file in the base
    /// directory is rewritten.
    /// </summary>
    [Collection("Designer")]
    public class PlayerTests
    {
        /// <summary>A package as the designer sends it: the saved page zipped as &lt;name&gt;.zip.</summary>
        private static string Package(string name, DateTime start, DateTime end, Color color)
        {
            string work = Dirs.New();
            using (ucPage page = new ucPage())
            {
                page.ModelName = name;
                // The size of 320 by 240 is checked later as the player form's size.
                page.PageSize = new Size(320, 240);
                page.StartTime = start;
                page.EndTime = end;
                page.BackgroundColor1 = color;
                page.Save(Path.Combine(work, name + ".ispg"));
            }
            string zip = Path.Combine(work, name + ".zip");
            // Only the .ispg is zipped, so each package holds one file named after its page.
            ZipUtil.ZipFiles(work, new string[] { name + ".ispg" }, zip);
            return zip;
        }

        /// <summary>Writes the player's settings file beside the program (here, the tests).</summary>
        private static string Settings()
        {
            string folder = Dirs.New();
            // Overwrites any earlier settings file, so each call points the engine at a new, empty
            // folder. DeleteOutdatedPresentations is what makes an expired package vanish in the
            // tests below.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CISServerConfig.xml"),
                "<CISServerConfig><Folder>" + folder + "</Folder><ChangeResolution>false</ChangeResolution>" +
                "<DeleteOutdatedPresentations>true</DeleteOutdatedPresentations></CISServerConfig>");
            return folder;
        }

        private static object Field(object owner, string name)
        {
            // Reads a private instance field by name. GetField with these flags finds fields
            // declared on the runtime type itself.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Starts the engine as Main does behind the licence check; its timers tick each half second.</summary>
        private static CCalriVioEngine Start()
        {
            CCalriVioEngine engine = new CCalriVioEngine();
            object manager = Field(engine, "m_ProjectsManager");
            ((System.Timers.Timer)Field(manager, "m_Timer")).Interval = 500;
            ((System.Timers.Timer)Field(manager, "m_RestartTimer")).Interval = 500;
            // The form is shown so that page changes land on a visible form whose controls Shown
            // can read.
            engine.FullScreenForm.Show();
            return engine;
        }

        private static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            // Polls every 50 ms while pumping messages until the condition holds or time runs out.
            // The final assert evaluates the condition once more.
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static string Shown(Form form)
        {
            // Gives the name of the one page on the form, or null when none is shown.
            ucPage page = form.Controls.OfType<ucPage>().SingleOrDefault();
            return page == null ? null : page.ModelName;
        }

        private static string Times(string folder)
        {
            // A file that is missing or locked reads as empty, so Contains checks simply fail
            // until the engine has written the file.
            try { return File.ReadAllText(Path.Combine(folder, "times.txt")); }
            catch (IOException) { return string.Empty; }
        }

        /// <summary>Esc on the form, then the shutdown that Main does once the form is closed.</summary>
        private static void Escape(CCalriVioEngine engine)
        {
            Form form = engine.FullScreenForm;
            bool finished = false;
            engine.EngineFinnished += delegate { finished = true; };
            // OnKeyUp is protected and is called through reflection. The form is expected to be
            // disposed, and EngineFinnished raised, by the time it returns.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(Keys.Escape) });
            Assert.True(form.IsDisposed);
            Assert.True(finished);
            engine.Dispose();
        }

        [Fact]
        public void PlayerRefusesToStartWithoutALicence()
        {
            string folder = Settings();
            // Runs the player executable as its own process under mono. Without a licence it must
            // exit within 30 seconds, or it is killed, and it must write no times.txt.
            Process player = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalriVioServer.exe") + "\"") { UseShellExecute = false });
            bool exited = player.WaitForExit(30000);
            if (!exited)
                player.Kill();
            Assert.True(exited);
            Assert.False(File.Exists(Path.Combine(folder, "times.txt")));
        }

        [Fact]
        public void LicenceIsRefusedToAProgramThatRequestsNone()
        {
            string title;
            Assert.False(LicenseCheker.isLicense(out title));
            LicenseCheker.Dispose();
        }

        [Fact]
        public void EngineShowsThePageStartingNearestNowAndSkipsAnExpiredOne()
        {
            string folder = Settings();
            DateTime now = DateTime.Now;
            // Running began 2 h ago and ends in 3 h, Soon starts in 1 h, and Old ended 2 h ago.
            File.Copy(Package("Running", now.AddHours(-2), now.AddHours(3), Color.Red), Path.Combine(folder, "Running.zip"));
            File.Copy(Package("Soon", now.AddHours(1), now.AddHours(2), Color.Blue), Path.Combine(folder, "Soon.zip"));
            File.Copy(Package("Old", now.AddHours(-3), now.AddHours(-2), Color.Green), Path.Combine(folder, "Old.zip"));

            CCalriVioEngine engine = Start();
            // Soon is expected rather than the already running page, since its start (1 h ahead)
            // is nearer now than Running's (2 h behind).
            WaitFor(() => Shown(engine.FullScreenForm) == "Soon", 20);
            Assert.Equal(new Size(320, 240), engine.FullScreenForm.Size);
            string[] times = File.ReadAllLines(Path.Combine(folder, "times.txt"));
            // times.txt holds one line per valid package, with the name before the first comma.
            // The order is ignored.
            Assert.Equal(new string[] { "Running", "Soon" }, times.Select(l => l.Split(',')[0]).OrderBy(n => n).ToArray());
            // The expired package is deleted and the current one is kept.
            Assert.False(File.Exists(Path.Combine(folder, "Old.zip")));
            Assert.True(File.Exists(Path.Combine(folder, "Running.zip")));
            Escape(engine);
        }

        [Fact]
        public void TwoChangesAtOnceLeaveOnePageShown()
        {
            Settings();
            DateTime now = DateTime.Now;
            CCalriVioEngine engine = Start();
            // The private change handler is called from two threads at the same time, each with
            // its own page.
            MethodInfo change = typeof(CCalriVioEngine).GetMethod("m_ProjectsManager_PresentationChanged", BindingFlags.NonPublic | BindingFlags.Instance);
            // Path.ChangeExtension points at the saved .ispg that sits beside each zip.
            Thread[] threads = new[] { "A", "B" }.Select(name => Path.ChangeExtension(Package(name, now, now.AddHours(1), Color.Red), ".ispg"))
                .Select(file => new Thread(() => change.Invoke(engine, new object[] { null, new ProjectsManagerEventArgs(file) }))).ToArray();
            foreach (Thread thread in threads)
                thread.Start();
            foreach (Thread thread in threads)
                thread.Join();
            // A 3 s pause lets any pending display work finish, after which exactly one page must
            // be on the form.
            DateTime settled = DateTime.Now.AddSeconds(3);
            WaitFor(() => DateTime.Now > settled, 5);
            Assert.Single(engine.FullScreenForm.Controls.OfType<ucPage>());
            Escape(engine);
        }

        [Fact]
        public void WatcherTellsEachHandlerOfACopiedFileAndGivesUpAFileStillWrittenWhenDisposed()
        {
            string folder = Dirs.New();
            ExtendedFileSystemWatcher watcher = new ExtendedFileSystemWatcher(folder);
            watcher.EnableRaisingEvents = true;
            int told = 0;
            // Two handlers each count once, so a copied file that reaches both brings the count to
            // 2.
            watcher.OnFileCopied += delegate { Interlocked.Increment(ref told); };
            watcher.OnFileCopied += delegate { Interlocked.Increment(ref told); };
            File.WriteAllText(Path.Combine(folder, "a.zip"), "a");
            WaitFor(() => told == 2, 10);
            // b.zip is held open with no sharing, so it still looks as if it is being written
            // while the watcher is disposed.
            using (new FileStream(Path.Combine(folder, "b.zip"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Thread.Sleep(1000);
                // Dispose runs on another thread and must return within 5 s instead of waiting for
                // the file.
                Assert.True(Task.Run(() => watcher.Dispose()).Wait(5000));
            }
        }

        [Fact]
        public void AFailedPageShowsAnErrorPageFillingTheFormUntilAPageLoads()
        {
            CalriVio.Server.frmFullScreen form = new CalriVio.Server.frmFullScreen();
            form.Show();
            // A null page stands for a failed load, and the form shows an error page filling its
            // client area.
            form.AddPage(null, "bad.ispg");
            CalriVio.Default.ucErrorPage error = Assert.Single(form.Controls.OfType<CalriVio.Default.ucErrorPage>());
            Assert.Equal(form.ClientSize, error.Size);
            ucPage page = new ucPage();
            // Adding a real page removes the error page and sizes the new page to fill the form.
            form.AddPage(page, "good.ispg");
            Assert.Empty(form.Controls.OfType<CalriVio.Default.ucErrorPage>());
            Assert.Equal(form.ClientSize, page.Size);
            form.Close();
        }

        [Fact]
        public void EngineTakesNewPackagesMovesOnAtTheEndRescansAfterADeletionAndClosesOnEsc()
        {
            string folder = Settings();
            DateTime now = DateTime.Now;
            // First ends 8 s from now, so the engine moves on during the test. Second starts in 1
            // h and Third in 3 h.
            string first = Package("First", now.AddHours(-1), now.AddSeconds(8), Color.Red);
            string second = Package("Second", now.AddHours(1), now.AddHours(2), Color.Blue);
            string third = Package("Third", now.AddHours(3), now.AddHours(4), Color.Green);

            CCalriVioEngine engine = Start();
            Form form = engine.FullScreenForm;
            // The Temp folder and times.txt both existing mark the engine's first scan as done
            // before packages arrive.
            WaitFor(() => Directory.Exists(Path.Combine(folder, "Temp")) && File.Exists(Path.Combine(folder, "times.txt")), 10);
            File.Copy(first, Path.Combine(folder, "First.zip"));
            WaitFor(() => Shown(form) == "First", 10);
            File.Copy(second, Path.Combine(folder, "Second.zip"));
            File.Copy(third, Path.Combine(folder, "Third.zip"));
            WaitFor(() => Times(folder).Contains("Second") && Times(folder).Contains("Third"), 10);
            // The later packages are recorded but do not replace First while it is still current.
            Assert.Equal("First", Shown(form));

            // Once First has ended, Second is expected because its start is the nearest.
            WaitFor(() => Shown(form) == "Second", 20);
            File.Delete(Path.Combine(folder, "Third.zip"));
            // Deleting Third triggers a rescan that drops it from times.txt while Second stays on
            // the form.
            WaitFor(() => !Times(folder).Contains("Third") && Shown(form) == "Second", 20);
            // First's package is deleted once it has expired.
            Assert.False(File.Exists(Path.Combine(folder, "First.zip")));

            Escape(engine);
            // Shutdown removes the engine's Temp folder.
            Assert.False(Directory.Exists(Path.Combine(folder, "Temp")));
        }
    }
}

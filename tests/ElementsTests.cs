/*
 * Exercises the display elements end to end. Each test builds an element through the factory and
 * sets its properties, and most tests pass it through Play, which saves the element on a page,
 * loads the page back and runs it in a shown form the way the player does. Results are checked in
 * three ways: screen captures of the element's area, pumping the message loop until a condition
 * holds, and reading private fields and methods through reflection. The form and the page Play
 * started last belong to the test instance and are ended in Dispose. The property editors are
 * driven through Editing, which answers for the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalriVio.VideoPlayer;
using CalriVio.Elements;
using CalriVio.Elements.Factory;
using CalriVio.Model;
using CalriVio.Page;
using PortalBuilder.Base;
using PortalBuilder.Base.Factory;
using QuartzTypeLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel. These tests show real windows and read
    /// pixels from the screen, so overlapping runs would capture each other's windows.
    /// </summary>
    [Collection("Designer")]
    public class ElementsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own form. Play and the
        /// dialog test add their pages to it.
        /// </summary>
        private readonly Form m_Form = new Form();
        /// <summary>
        /// Holds the page Play started last, and stays null in tests that never call Play.
        /// </summary>
        private ucPage m_Player;

        public ElementsTests()
        {
            // A fixed place at the screen origin and a fixed client size keep the elements on
            // screen. Shot and Seen read pixels with CopyFromScreen, so an off-screen or covered
            // form would give other pixels.
            m_Form.StartPosition = FormStartPosition.Manual;
            m_Form.Location = new Point(0, 0);
            m_Form.ClientSize = new Size(700, 500);
        }

        /// <summary>Ends the page as the player does: Stop, Close, then the window goes.</summary>
        public void Dispose()
        {
            if (m_Player != null)
            {
                m_Player.Stop();
                m_Player.Close();
            }
            // Disposing the form also disposes its child controls, including any page still added
            // to it.
            m_Form.Dispose();
        }

        private static IInfoElement Make(string type)
        {
            // Looks the element up by a name string such as "ucClock" through the builder-backed
            // factory. Callers cast the result to the concrete control they asked for.
            return oXFactory<IInfoElement, CInfoElementBuilder>.Factory.Create(type);
        }

        private static void Pump(int ms)
        {
            // Keeps the message loop running for at least ms milliseconds so timers tick and
            // controls repaint. The 5 ms sleep keeps the loop from spinning, so Pump(100) makes
            // roughly twenty rounds of DoEvents.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private static bool PumpUntil(Func<bool> done, int ms)
        {
            // done is tested before each round, so a condition that already holds returns true at
            // once without pumping. The time is checked only between rounds, so the wait may run
            // one round past ms before it returns false.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > ms)
                    return false;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>What the screen shows at the middle of the control.</summary>
        private static Color Seen(Control control)
        {
            // Lets pending paint messages run first so the capture shows the current frame.
            Application.DoEvents();
            using (Bitmap shot = Shot(control))
                return shot.GetPixel(shot.Width / 2, shot.Height / 2);
        }

        private static Bitmap Shot(Control control)
        {
            // The bitmap is sized to the control, and the caller owns and disposes it.
            Bitmap shot = new Bitmap(control.Width, control.Height);
            // Copies the screen at the control's client origin, so any window lying over it is
            // captured too.
            using (Graphics g = Graphics.FromImage(shot))
                g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
            return shot;
        }

        private static bool Same(Bitmap a, Bitmap b)
        {
            // Samples only pixels at even x and y, a quarter of them, to limit the slow GetPixel
            // calls. Both bitmaps come from Shot of the same control, so b is as large as a.
            for (int x = 0; x < a.Width; x += 2)
                for (int y = 0; y < a.Height; y += 2)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        /// <summary>A folder holding Data\name for each picture of one colour, as a library element has.</summary>
        private static string Library(params Picture[] pictures)
        {
            // Starts from a new folder path from Dirs.New. The elements resolve names such as
            // ImagePath against its Data subfolder. When called with no pictures, it gives just
            // the empty Data folder.
            string dir = Dirs.New();
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            foreach (Picture picture in pictures)
            {
                // Each picture is a 64 by 48 PNG filled with one colour, so any pixel of the shown
                // picture tells which file is on screen.
                using (Bitmap bitmap = new Bitmap(64, 48))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        g.Clear(picture.Colour);
                    bitmap.Save(Path.Combine(dir, "Data", picture.Name), System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            return dir;
        }

        /// <summary>
        /// Name is both the file name under Data and the value the tests put into ImagePath or
        /// ImagePaths.
        /// </summary>
        public struct Picture
        {
            public string Name;
            public Color Colour;
            public Picture(string name, Color colour) { Name = name; Colour = colour; }
        }

        /// <summary>
        /// Puts the element on a page, saves the page and loads it, then plays it the way the player
        /// does: a new ucPage, SetPage, Init, shown, Start. Returns the played copy of the element.
        /// </summary>
        private IInfoElement Play(IInfoElement element)
        {
            // Gives the page file its own new folder.
            string dir = Dirs.New();
            ucPage page = new ucPage();
            page.ModelDirectory = dir;
            // Every played element is 300 by 200 at (20, 20) on a 640 by 480 page, well inside the
            // 700 by 500 client area, so the whole element can be captured.
            page.PageSize = new Size(640, 480);
            element.ModelPosition = new Point(20, 20);
            element.ModelSize = new Size(300, 200);
            page.InsertNewElement(element);
            string file = Path.Combine(dir, "Page.ispg");
            page.Save(file);

            // Loading back from the file means the played element holds only what survived saving.
            // Every property a test set is therefore checked after a round trip.
            IInfoPage loaded = (IInfoPage)CInfoBaseModel.Load(file);
            Assert.NotNull(loaded);
            page.Dispose();
            // m_Player is set before the page starts, so Dispose still ends it when a later
            // assertion fails.
            ucPage player = m_Player = new ucPage();
            player.SetPage(loaded);
            player.Init();
            // The page is added to the form and shown before Start, in the order the summary gives
            // for the player.
            m_Form.Controls.Add(player);
            m_Form.Show();
            player.Start();
            // The loaded page is ended in the same Stop then Close order Dispose uses. From here
            // on, only the player's elements are examined.
            loaded.Stop();
            loaded.Close();
            ((Control)loaded).Dispose();
            // 100 ms of pumping lets the first timer ticks and paints happen before the caller
            // captures anything.
            Pump(100);
            // Fails unless the page holds exactly one element, and returns it.
            return Assert.Single(player.Elements);
        }

        private static object Field(object target, string name)
        {
            // Walks up from the runtime type because GetField with NonPublic does not return
            // private fields declared on base classes. The most derived match wins.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            // Throwing, rather than returning null, makes a renamed field fail at the lookup
            // itself.
            throw new MissingFieldException(name);
        }

        [Theory]
        [InlineData(ClockTypeEnum.Digital)]
        [InlineData(ClockTypeEnum.Analog)]
        public void ClockShowsTheTimeAndTicks(ClockTypeEnum kind)
        {
            ucClock clock = (ucClock)Make("ucClock");
            clock.ClockType = kind;
            clock.ElementForeColor = Color.White;
            clock.ElementFont = new Font("Arial", 20);
            clock = (ucClock)Play(clock);
            // The chosen kind survived the save and load.
            Assert.Equal(kind, clock.ClockType);

            // The first wait lets the initial drawing finish. Capturing again 1.1 s later means at
            // least one whole-second boundary passes between the two shots.
            Pump(200);
            using (Bitmap before = Shot(clock))
            {
                Pump(1100);
                using (Bitmap after = Shot(clock))
                    Assert.False(Same(before, after), "the clock did not tick");
            }
        }

        [Fact]
        public void TextMovesWithItsEffect()
        {
            ucText text = (ucText)Make("ucText");
            text.ElementText = "Breaking news";
            text.ElementForeColor = Color.Yellow;
            text.Effect = TextEffectEnum.Scroll;
            text.EffectDirection = DirectionEnum.Left;
            text.ScrollSpeed = 80;
            text.EffectDuration = 2;
            text = (ucText)Play(text);

            // Captured right after Play. After 300 ms of pumping, the scroll must have changed
            // some sampled pixel.
            Bitmap before = Shot(text);
            Pump(300);
            Assert.False(Same(before, Shot(text)));
        }

        [Fact]
        public void ImageFromTheDataFolderComesInWithItsTransition()
        {
            ucImage image = (ucImage)Make("ucImage");
            // The file lives in the Data subfolder and ImagePath holds only its name. After Play,
            // the test looks for the file under the played copy's own ModelDirectory.
            image.ModelDirectory = Library(new Picture("red.png", Color.Red));
            image.ImagePath = "red.png";
            image.Transition = ImageTransitionEnum.Circle_Outside;
            image.TransitionDuration = 20;
            image.RoundedCorners = true;
            image.BorderWidth = 4;
            image = (ucImage)Play(image);

            Assert.True(File.Exists(Path.Combine(image.ModelDirectory, "Data", image.ImagePath)));
            // Pixels are read from the played element's first child control.
            Control pic = image.Controls[0];
            // red(x) captures the child and tests column x on the middle row. ToArgb is compared
            // because Color equality also compares the colour's name, so a pixel read from a
            // bitmap never equals Color.Red.
            Func<int, bool> red = x => { using (Bitmap shot = Shot(pic)) return shot.GetPixel(x, shot.Height / 2).ToArgb() == Color.Red.ToArgb(); };
            // The circle grows from the middle: the middle is red before the edge is.
            Assert.True(PumpUntil(() => red(pic.Width / 2), 3000), "the image never showed");
            // Checked at once, with no pumping after the middle first turned red, so column 3 near
            // the edge is read while the transition is still under way.
            Assert.False(red(3));
            // The edge turns red at last, so the transition finishes with the full picture shown.
            Assert.True(PumpUntil(() => red(3), 3000), "the transition never ended");
        }

        [Fact]
        public void SlideShowShowsItsImagesInTurnAndLoops()
        {
            ucSlideShow show = (ucSlideShow)Make("ucSlideShow");
            show.ModelDirectory = Library(new Picture("red.png", Color.Red), new Picture("blue.png", Color.Blue));
            // Names are listed in show order, and both files exist in Data.
            show.ImagePaths = new[] { "red.png", "blue.png" };
            show.RandomTransition = true;
            show.TransitionDuration = 5;
            show = (ucSlideShow)Play(show);

            // Red, then blue, then red again: the second red proves the show wrapped back to the
            // first image. Each colour gets up to 3 s, judged by Seen at the middle pixel and
            // compared through ToArgb.
            foreach (Color colour in new[] { Color.Red, Color.Blue, Color.Red })
                Assert.True(PumpUntil(() => Seen(show).ToArgb() == colour.ToArgb(), 3000), colour.Name + " did not come");

            // A copy into another folder renames each image in its own slot, past a missing one.
            ucSlideShow other = (ucSlideShow)Make("ucSlideShow");
            // The source Data folder holds only red.png, so gone.png is listed but absent.
            other.ModelDirectory = Library(new Picture("red.png", Color.Red));
            other.ImagePaths = new[] { "gone.png", "red.png" };
            // The destination already holds a red.png (filled blue), so the copy must take a new
            // name, which ImagePaths[1] then records.
            string dest = Library(new Picture("red.png", Color.Blue));
            other.CopyResourceFiles(Path.Combine(dest, "Data"));
            // The entry for the missing file keeps its name in slot 0, and the renamed file stays
            // in slot 1 rather than shifting.
            Assert.Equal("gone.png", other.ImagePaths[0]);
            Assert.NotEqual("red.png", other.ImagePaths[1]);
            Assert.True(File.Exists(Path.Combine(dest, "Data", other.ImagePaths[1])));
        }

        [Fact]
        public void SequenceShowsItsElementsInTurnEachForItsDuration()
        {
            ucInfoSequence sequence = (ucInfoSequence)Make("ucInfoSequence");
            foreach (string words in new[] { "first", "second" })
            {
                ucText text = (ucText)Make("ucText");
                text.ElementText = words;
                // Each item pairs one text element with its Duration, here 1 for both.
                CInfoElementDuration item = new CInfoElementDuration();
                item.Element = text;
                item.Duration = 1;
                sequence.Elements.Add(item);
            }
            sequence = (ucInfoSequence)Play(sequence);

            // Gives the text of the one child the sequence shows, or null when it shows none or
            // more than one.
            Func<string> shown = () => sequence.Controls.Count == 1 ? ((ucText)sequence.Controls[0]).ElementText : null;
            // The first item is up as soon as Play returns.
            Assert.Equal("first", shown());
            Assert.True(PumpUntil(() => shown() == "second", 3000));
            // Seeing first again after second shows the sequence wraps around.
            Assert.True(PumpUntil(() => shown() == "first", 3000));
        }

        /// <summary>An AVI file whose main header tells its length: frames of 0.1 s.</summary>
        private static void WriteAvi(string file, int frames)
        {
            // 56 bytes hold the RIFF and LIST chunk headers and the start of the avih main header.
            // The size fields are left zero.
            byte[] head = new byte[56];
            Encoding.ASCII.GetBytes("RIFF").CopyTo(head, 0);
            Encoding.ASCII.GetBytes("AVI LIST").CopyTo(head, 8);
            Encoding.ASCII.GetBytes("hdrlavih").CopyTo(head, 20);
            // Offset 32, the first avih field, is the time per frame in microseconds: 100000 µs is
            // 0.1 s.
            BitConverter.GetBytes(100000).CopyTo(head, 32);
            // Offset 48 is the total frame count. 20 frames of 0.1 s give the 2.0 s Duration
            // asserted below.
            BitConverter.GetBytes(frames).CopyTo(head, 48);
            File.WriteAllBytes(file, head);
        }

        [Fact]
        public void VideoPlaysItsFileTrimmedMutedAndLooping()
        {
            ucVideo video = (ucVideo)Make("ucVideo");
            // Starts with an empty library; the AVI is then written into its Data folder.
            video.ModelDirectory = Library();
            WriteAvi(Path.Combine(video.ModelDirectory, "Data", "clip.avi"), 20);
            video.VideoPath = "clip.avi";
            // The same file picked again stays.
            video.VideoPath = "clip.avi";
            // Trims the 2.0 s clip to the span from 0.5 s to 0.9 s.
            video.StartTime = 0.5;
            video.EndTime = 0.9;
            video.Mute = true;
            video.Loop = true;
            video = (ucVideo)Play(video);

            // Reaches the element's player and casts its m_FG field to the Quartz IMediaPosition
            // interface, whose StopTime and CurrentPosition show the trim.
            Player player = (Player)Field(video, "m_Player");
            IMediaPosition position = (IMediaPosition)Field(player, "m_FG");
            Assert.True(player.IsLoaded);
            Assert.True(player.IsPlaying);
            Assert.Equal(2.0, player.Duration, 3);
            Assert.True(player.Mute);
            // EndTime became the graph's stop time.
            Assert.Equal(0.9, position.StopTime, 3);
            // It plays within the trim; past the trimmed end it starts again from the trimmed start.
            double first = position.CurrentPosition, last = first;
            // again records any backwards step between two samples, which the test takes as the
            // loop restarting at 0.5.
            bool again = false;
            Stopwatch watch = Stopwatch.StartNew();
            // Samples every 20 ms of pumping for one second, 2.5 times the 0.4 s trimmed span, so
            // at least one restart falls inside the window. Every sample must lie within 0.5 to
            // 0.9.
            while (watch.ElapsedMilliseconds < 1000)
            {
                Pump(20);
                double now = position.CurrentPosition;
                Assert.InRange(now, 0.5, 0.9);
                again |= now < last;
                last = now;
            }
            Assert.True(again, "the video did not loop");
        }

        [Fact]
        public void WebPageShowsItsUrlAndRefreshesPeriodically()
        {
            ucWebPage web = (ucWebPage)Make("ucWebPage");
            // Only the URL and the timers are checked, not any content the address serves.
            web.URL = "http://127.0.0.1:1/news";
            web.RefreshPeriod = 2;
            web = (ucWebPage)Play(web);

            Assert.Equal("http://127.0.0.1:1/news", web.URL);
            Assert.True(((WebBrowser)Field(web, "webBrowser1")).Visible);
            System.Windows.Forms.Timer refresh = (System.Windows.Forms.Timer)Field(web, "timer1");
            Assert.True(refresh.Enabled);
            // RefreshPeriod counts minutes: 2 becomes 2 * 60 * 1000 = 120000 ms.
            Assert.Equal(2 * 60 * 1000, refresh.Interval);
            Assert.False(((System.Windows.Forms.Timer)Field(web, "timer2")).Enabled);
            // A new element refreshes every 15 minutes, as its default says.
            Assert.Equal(15 * 60 * 1000, ((System.Windows.Forms.Timer)Field(Make("ucWebPage"), "timer1")).Interval);
        }

        [Fact]
        public void RssReadsTheFeedAndShowsEachItemsLinkInTurn()
        {
            HttpListener server = new HttpListener();
            // Next(900) gives 0 to 899, so the port lies between 19000 and 19899. A random choice
            // lowers the chance of a clash with another listener.
            int port = 19000 + new Random().Next(900);
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            int requests = 0;
            // BeginGetContext is called only once, so the listener answers a single request.
            // requests then shows how often the element fetched the feed.
            server.BeginGetContext(delegate (IAsyncResult result)
            {
                HttpListenerContext context = server.EndGetContext(result);
                Interlocked.Increment(ref requests);
                // The second item has a guid where the others have a link. The expected list shows
                // the element takes that guid as the item's link.
                byte[] feed = Encoding.UTF8.GetBytes("<rss><channel><title>News</title>" +
                    "<item><title>One</title><link>http://127.0.0.1/one</link></item>" +
                    "<item><title>Two</title><guid>http://127.0.0.1/two</guid></item>" +
                    "<item><title>Three</title><link>http://127.0.0.1/three</link></item></channel></rss>");
                context.Response.OutputStream.Write(feed, 0, feed.Length);
                context.Response.Close();
            }, null);
            try
            {
                ucRSS rss = (ucRSS)Make("ucRSS");
                rss.URL = "http://127.0.0.1:" + port + "/feed";
                rss.ChangeContentPeriod = 1;
                rss = (ucRSS)Play(rss);

                // Field returns the list object the element fills, so the wait below sees items
                // added after this read.
                System.Collections.Generic.List<string> links = (System.Collections.Generic.List<string>)Field(rss, "m_RSSLinks");
                Assert.True(PumpUntil(() => links.Count == 3, 5000), "the feed was not read");
                Assert.Equal(1, requests);
                Assert.Equal(new[] { "http://127.0.0.1/one", "http://127.0.0.1/two", "http://127.0.0.1/three" }, links);
                System.Windows.Forms.Timer change = (System.Windows.Forms.Timer)Field(rss, "timer2");
                // The change timer is enabled only after the feed has been read.
                // ChangeContentPeriod 1 gives 60000 ms, so it counts minutes too.
                Assert.True(PumpUntil(() => change.Enabled, 2000));
                Assert.Equal(60 * 1000, change.Interval);
                // The tick handler is private, so it is called through reflection rather than
                // waiting a minute per tick.
                MethodInfo next = typeof(ucRSS).GetMethod("timer2_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                // From index 0, each tick moves on by one and wraps after the last of the three
                // links: 1, 2, then 0.
                foreach (int shown in new[] { 1, 2, 0 })
                {
                    next.Invoke(rss, new object[] { change, EventArgs.Empty });
                    Assert.Equal(shown, Field(rss, "m_CurrentLink"));
                }
            }
            finally
            {
                // Closing the listener in finally frees the port even when an assertion fails.
                server.Close();
            }
        }

        private static GridItem Find(GridItem item, string label)
        {
            // Searches depth first from item through all its descendants and returns the first
            // item with a matching label, or null.
            if (item.Label == label)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void DoubleClickOpensTheSettingsDialogWhoseEditorsChangeTheElement()
        {
            // The page is shown directly without Play, because the element is edited on it rather
            // than played.
            ucPage page = new ucPage();
            page.ModelDirectory = Dirs.New();
            m_Form.Controls.Add(page);
            m_Form.Show();
            ucText text = (ucText)Make("ucText");
            text.ElementText = "Old";
            text.ModelPosition = new Point(200, 100);
            page.InsertNewElement(text);

            bool shown = false, edited = false;
            Exception error = null;
            // Windows already open before the double click are remembered so the handler can pick
            // out new ones.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            // Two hands: a timer does not tick again while its own tick waits in a dialog.
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer(), other = new System.Windows.Forms.Timer();
            // Runs on the ticks of both timers while the double click's dialogs block the test
            // thread. It closes any unexpected new window, answers the text editor when it is up,
            // and otherwise works the settings dialog once.
            EventHandler act = delegate
            {
                foreach (Form window in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Only the settings dialog and the text editor may appear. Any other new
                    // window is closed and recorded as an error so the run cannot hang on it.
                    if (window.Visible && !before.Contains(window) && !(window is frmElementConfig) && !(window is frmTextEditor))
                    {
                        error = new Exception("unexpected window");
                        window.Close();
                    }
                }
                frmTextEditor editor = Application.OpenForms.OfType<frmTextEditor>().FirstOrDefault();
                if (editor != null && editor.Visible)
                {
                    // Typing "New" and pressing OK answers the editor that the settings step
                    // opened. The final assertion checks that this value reached ElementText.
                    editor.Controls.OfType<RichTextBox>().Single().Text = "New";
                    editor.Controls.OfType<CalriVio.IDEControls.ucOKButton>().Single().PerformClick();
                    // Returns here so this tick does not also act on the settings dialog, which
                    // stays open beneath the editor.
                    return;
                }
                frmElementConfig dialog = Application.OpenForms.OfType<frmElementConfig>().FirstOrDefault();
                // edited limits the settings work to one pass. While that pass waits inside the
                // Text editor, the other timer's ticks find the editor and answer it.
                if (dialog == null || !dialog.Visible || edited)
                    return;
                edited = true;
                try
                {
                    // The grid shows the element's own settings, with the editors of its kind.
                    PropertyGrid grid = dialog.Controls.OfType<PropertyGrid>().Single();
                    // shown needs the grid to edit this very element, and the element to sit
                    // inside the dialog so that FindForm returns the dialog.
                    shown = grid.SelectedObject == text && text.FindForm() == dialog;
                    GridItem root = grid.SelectedGridItem;
                    // The search starts at the root of the grid's tree so Find can reach every
                    // category.
                    while (root.Parent != null)
                        root = root.Parent;
                    PropertyDescriptor property = Find(root, "Text").PropertyDescriptor;
                    // No pick action is given, so this edit goes through Editing.ShowDialog rather
                    // than a drop-down.
                    Editing editing = new Editing(text, property, null);
                    object value = ((UITypeEditor)property.GetEditor(typeof(UITypeEditor))).EditValue(editing, editing, text.ElementText);
                    // As the grid does: it sets what the editor returns when the property holds another value.
                    if (!Equals(value, property.GetValue(text)))
                        property.SetValue(text, value);
                }
                catch (Exception e)
                {
                    error = e;
                }
                // OK is found inside the dialog's panels. It runs after the catch, so the dialog
                // closes even when the edit threw.
                dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<CalriVio.IDEControls.ucOKButton>()).Single().PerformClick();
            };
            foreach (System.Windows.Forms.Timer hand in new[] { user, other })
            {
                hand.Interval = 50;
                hand.Tick += act;
                hand.Start();
            }
            // OnDoubleClick is protected, so it is invoked through reflection. It returns only
            // once the dialog has closed, and the timers' ticks run while it waits.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(text, new object[] { EventArgs.Empty });
            // The timers are disposed so no stray tick acts after the dialog is gone.
            user.Dispose();
            other.Dispose();

            Assert.Null(error);
            Assert.True(shown, "the dialog did not hold the element");
            Assert.Equal("New", text.ElementText);
            // After the dialog, the element is back on the page at the place it had before.
            Assert.Same(page, text.Parent);
            Assert.Equal(new Point(200, 100), text.Location);
        }

        [Fact]
        public void TransitionEditorPicksATransitionFromItsList()
        {
            ucImage image = (ucImage)Make("ucImage");
            // The descriptor, and with it the editor, is taken from the IInfoImage interface type
            // rather than from the ucImage instance.
            PropertyDescriptor transition = TypeDescriptor.GetProperties(typeof(IInfoImage))["Transition"];
            UITypeEditor editor = (UITypeEditor)transition.GetEditor(typeof(UITypeEditor));
            // When the editor drops down its ListBox, this action selects Wheel_4Axes as a user
            // would.
            Editing editing = new Editing(image, transition, list => ((ListBox)list).SelectedItem = ImageTransitionEnum.Wheel_4Axes);
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(editing));
            // Starting from None, EditValue returns the item picked in the list.
            Assert.Equal(ImageTransitionEnum.Wheel_4Axes, editor.EditValue(editing, editing, ImageTransitionEnum.None));
        }

        /// <summary>The property grid's side of an edit: the element edited and a drop-down that picks.</summary>
        private class Editing : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// Receives the control the editor drops down. It is null for edits that go through a
            /// dialog.
            /// </summary>
            private readonly Action<Control> m_Pick;
            public Editing(object instance, PropertyDescriptor property, Action<Control> pick)
            {
                Instance = instance;
                PropertyDescriptor = property;
                m_Pick = pick;
            }
            public IContainer Container { get { return null; } }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            /// <summary>
            /// Offers only the editor service; a request for any other service gets null.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { m_Pick(control); }
            /// <summary>
            /// The dialog is shown modally for real, and the test's timers answer it.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
        }

        [Fact]
        public void SpinnerCirclesDrawPastTheirEightColours()
        {
            // NumberOfCircles is static and shared, so the old value is saved here and restored in
            // finally for the other tests.
            int circles = CalriVio.IDEControls.Circle.NumberOfCircles;
            CalriVio.IDEControls.Circle.NumberOfCircles = 16;
            try
            {
                // Drawing with 16 circles, twice the eight colours in the test's name, must not
                // throw. No other check is made.
                using (Bitmap bitmap = new Bitmap(50, 50))
                using (Graphics g = Graphics.FromImage(bitmap))
                    new CalriVio.IDEControls.Circle(9).Darw(g, 1);
            }
            finally
            {
                CalriVio.IDEControls.Circle.NumberOfCircles = circles;
            }
        }

        [Fact]
        public void CopiesOwnTheirPartsAndPagesAndSequencesLetGoOfTheirElements()
        {
            ucClock clock = (ucClock)Make("ucClock");
            clock.ClockType = ClockTypeEnum.Analog;
            // Cloning must leave the original's Clock control alive and still among its Controls,
            // and must give the copy its own Font object.
            ucClock copy = (ucClock)clock.Clone();
            Assert.False(clock.Clock.IsDisposed);
            Assert.Contains(clock.Clock, clock.Controls.Cast<Control>());
            Assert.NotSame(clock.ElementFont, copy.ElementFont);

            ucInfoSequence sequence = (ucInfoSequence)Make("ucInfoSequence");
            CInfoElementDuration item = new CInfoElementDuration();
            item.Element = Make("ucText");
            sequence.Elements.Add(item);
            // Disposing the sequence must also dispose the control of each element it holds.
            sequence.Dispose();
            Assert.True(item.Element.LayoutControl.IsDisposed);

            ucPage page = new ucPage();
            page.InsertNewElement(Make("ucText"));
            page.InsertNewElement(Make("ucText"));
            // Clearing leaves the page with no elements.
            page.ClearAllElements();
            Assert.Empty(page.Elements);
        }
    }
}

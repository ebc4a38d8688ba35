/*
 * Saves one server folder, opens the upload form for a page with a Data folder, and clicks Send.
 * It then checks the archive named after the model, unpacks it, and reloads the page from it.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using CalriVio.Page;
using CalriVio.ZipLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, so no other test there changes the saved
    /// folder list meanwhile.
    /// </summary>
    [Collection("Designer")]
    public class SendToServerTests
    {
        [Fact]
        public void PageAndItsDataArePackedIntoTheChosenServerFolderAndUnpackAgain()
        {
            string pageDir = Dirs.New(), server = Dirs.New(), unpacked = Dirs.New();
            Directory.CreateDirectory(Path.Combine(pageDir, "Data"));
            File.WriteAllText(Path.Combine(pageDir, "Data", "logo.png"), "png");
            // A second page file beside the model must be left out of the archive.
            File.WriteAllText(Path.Combine(pageDir, "Other.ispg"), "another page");
            ucPage page = new ucPage();
            page.ModelName = "Promo";
            // No file is written here, so Promo.ispg in the archive comes from the send itself.
            page.ModelFileName = Path.Combine(pageDir, "Promo.ispg");

            ServerFolders folders = new ServerFolders();
            folders.Folders.Add(server);
            folders.Save();
            using (frmUploadToServer form = new frmUploadToServer(page))
            {
                form.Show();
                Assert.Equal(server, form.Controls["cmbFolders"].Text);
                ((Button)form.Controls["btnSend"]).PerformClick();
            }

            string zip = Path.Combine(server, "Promo.zip");
            using (ZipArchive archive = ZipFile.OpenRead(zip))
                Assert.Equal(new[] { "Data/logo.png", "Promo.ispg" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
            ZipUtil.UnZipFiles(zip, unpacked, null, false, null);
            Assert.Equal("png", File.ReadAllText(Path.Combine(unpacked, "Data", "logo.png")));
            Assert.Equal("Promo", ((ucPage)ucPage.Load(Path.Combine(unpacked, "Promo.ispg"))).ModelName);
            Assert.Contains(server, ServerFolders.Load());
        }
    }
}

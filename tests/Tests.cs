/*
 * Checks extraction end to end against real temporary folders. Helpers build uncompressed zip or
 * tar archives with SharpCompress, drop them into a watched folder, and poll until the expected
 * files appear or vanish. DirsTests drive Dirs directly, while MainFormTests load a list file into
 * a shown form and use its buttons, check boxes, timer and flag file. Negative cases wait a fixed
 * three seconds and then expect nothing to have changed.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SharpCompress.Common;
using SharpCompress.Writers;
using Xunit;
using static AutoWinRarZip.Tests.DirsTests;

namespace AutoWinRarZip.Tests
{
    public class DirsTests
    {
        internal static string NewDir()
        {
            // Uses a random name under the temp path, so each call gives a fresh, empty folder.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        // writes an archive in a folder of its own; each entry holds data, else its own name
        static string Archive(string name, ArchiveType type, byte[] data, string entry)
        {
            string path = Path.Combine(NewDir(), name);
            using (Stream s = File.Create(path))
            using (IWriter w = WriterFactory.Open(s, type, new WriterOptions(CompressionType.None)))
            {
                w.Write(entry, new MemoryStream(data ?? Encoding.UTF8.GetBytes(entry)), null);
            }
            return path;
        }

        // copies a zip holding sub/b.txt into the watched folder
        internal static string Drop(string spath)
        {
            string zip = Path.Combine(spath, "a.zip");
            // The archive is built in a separate folder, and the copy is named a.zip.
            File.Copy(Archive("a.zip", ArchiveType.Zip, null, "sub/b.txt"), zip);
            return zip;
        }

        internal static void WaitFor(Func<bool> done)
        {
            // Polls every 100 ms for up to 20 seconds. The final assert makes a timeout fail the
            // test instead of passing silently.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Thread.Sleep(100);
            }
            Assert.True(done());
        }

        [Fact]
        public void ZipIsExtractedWithItsFoldersAndDeleted()
        {
            string src = NewDir(), dst = NewDir();
            // This entry is active, deletes archives, and makes no root folder.
            Dirs d = new Dirs(src, dst, true, true, false);
            string zip = Drop(src);
            WaitFor(() => !File.Exists(zip));
            // The entry text doubles as the file content, so this proves the sub folder was kept.
            // The log then holds just that one entry name.
            Assert.Equal("sub/b.txt", File.ReadAllText(Path.Combine(dst, "sub", "b.txt")));
            Assert.Equal(new[] { "sub/b.txt" }, d.log);
        }

        [Fact]
        public void RootFolderAndKeptArchive()
        {
            string src = NewDir(), dst = NewDir();
            Dirs d = new Dirs(src, dst, false, true, true);
            string zip = Drop(src);
            // When the work ends, finish holds the archive path. The root folder a is taken from
            // a.zip without its extension.
            WaitFor(() => d.finish == zip);
            Assert.True(File.Exists(Path.Combine(dst, "a", "sub", "b.txt")));
            Assert.True(File.Exists(zip));
        }

        [Fact]
        public void ArchiveInsideArchiveIsExtractedInTurn()
        {
            string src = NewDir(), dst = NewDir();
            new Dirs(src, dst, true, true, false);
            byte[] tar = File.ReadAllBytes(Archive("in.tar", ArchiveType.Tar, null, "t.txt"));
            // The outer zip holds the tar's bytes under the name in.tar. The wait ends only when
            // the tar's own t.txt reaches the target and no in.tar is left in the watched folder.
            File.Copy(Archive("out.zip", ArchiveType.Zip, tar, "in.tar"), Path.Combine(src, "out.zip"));
            WaitFor(() => File.Exists(Path.Combine(dst, "t.txt")) && !File.Exists(Path.Combine(src, "in.tar")));
        }

        [Fact]
        public void InactiveWatchExtractsNothing()
        {
            string src = NewDir(), dst = NewDir();
            // The fourth argument false makes the entry inactive.
            new Dirs(src, dst, true, false, false);
            string zip = Drop(src);
            Thread.Sleep(3000);
            Assert.Empty(Directory.GetFileSystemEntries(dst));
            Assert.True(File.Exists(zip));
        }
    }

    public class MainFormTests
    {
        static MainForm Open(params string[] lines)
        {
            string file = Path.Combine(NewDir(), "list.txt");
            File.WriteAllLines(file, lines);
            MainForm f = new MainForm();
            f.Show();
            // The form is shown before the list is loaded, so its controls exist.
            f.LoadList(file);
            return f;
        }

        [Fact]
        public void LoadedListExtractsIsSavedAndStopsOnRemoveAndClose()
        {
            // The second line is inactive and has a root folder. Its folder is only checked after
            // the first entry has extracted.
            string src = NewDir(), dst = NewDir(), other = NewDir(), line = src + "|" + dst + "|True|True|False";
            using (MainForm f = Open(line, other + "|" + dst + "|True|False|True"))
            {
                ListView list = (ListView)f.Controls["listView1"];
                Drop(src);
                WaitFor(() => File.Exists(Path.Combine(dst, "sub", "b.txt")));
                // Checking the row sets active, so the saved second line reads True in its fourth
                // field.
                list.Items[1].Checked = true;
                f.SaveList(dst + "/saved.txt");
                Assert.Equal(new[] { line, other + "|" + dst + "|True|True|True" }, File.ReadAllLines(dst + "/saved.txt"));
                list.Items[0].Selected = true;
                ((Button)f.Controls.Find("button2", true)[0]).PerformClick();
                Assert.Single(list.Items);
                f.Close();
                // The first a.zip was deleted after extraction, so the copy into src succeeds.
                // Both new archives must still exist after three seconds.
                string removed = Drop(src), closed = Drop(other);
                Thread.Sleep(3000);
                Assert.True(File.Exists(removed) && File.Exists(closed));
            }
        }

        [Fact]
        public void TimerShowsProgressAndBringsWindowBackOnShowFlag()
        {
            string src = NewDir(), flg = Path.GetDirectoryName(Application.ExecutablePath) + "\\show.flg";
            using (MainForm f = Open(src + "|" + NewDir() + "|True|True|False"))
            {
                ListView list = (ListView)f.Controls["listView1"];
                list.Items[0].Selected = true;
                string zip = Drop(src);
                WaitFor(() => !File.Exists(zip));
                f.WindowState = FormWindowState.Minimized;
                f.Hide();
                File.WriteAllText(flg, "");
                WaitFor(() =>
                {
                    // Pumps messages so the form's timer can tick while the test thread waits.
                    Application.DoEvents();
                    return !File.Exists(flg);
                });
                Assert.True(f.Visible && f.WindowState == FormWindowState.Normal);
                // The status cell shows finish, which is the archive path, and the list box shows
                // the single log line.
                Assert.Equal(zip, list.Items[0].SubItems[4].Text);
                Assert.Equal("sub/b.txt", Assert.Single(((ListBox)f.Controls["listBox1"]).Items));
            }
        }
    }
}

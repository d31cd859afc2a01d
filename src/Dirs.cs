/*
 * Watches a source folder tree and unpacks each archive that appears there into a destination
 * folder, on a thread of its own. The constructor starts a FileSystemWatcher, and its Changed
 * events start Extract when active is set and the path ends in a listed archive extension.
 * accept_file stops a burst of events for one path from starting repeat threads. Extract waits
 * until the file can be opened for writing, then waits its turn through the work flag. It records
 * progress in begin, finish, FileName, FileSize and log, and Close releases the watcher.
 */
using System;
using System.Collections.Generic;
using SharpCompress;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Common;
using System.Threading;
using System.Windows.Forms;

namespace AutoWinRarZip
{
    class Dirs
    {
        public string spath;
        public string dpath;
        public bool active;
        public bool work = false;
        public string finish = "";
        public string begin = "";
        /// <summary>
        /// The constructor always overwrites this default with its del argument.
        /// </summary>
        public bool deleteArchive = true;
        public long FileSize = 0;
        public string FileName = "无";
        public FileSystemWatcher fw;
        public bool make_root=false;
        public List<String> log = new List<String>();
        public List<int> order = new List<int>();
        /// <summary>
        /// Holds the last archive path handed to a thread; Extract clears it at the end, so the
        /// same name can be unpacked again later.
        /// </summary>
        private string accept_file = "";
        /// <summary>
        /// Subfolder suffix added to dpath for the current archive, for example "\photos" for
        /// photos.zip when make_root is set; reset to empty after each archive.
        /// </summary>
        public string root = "";

        public Dirs(string sspath,string ddpath,bool del,bool act,bool m_r)
        {
            spath = sspath;
            dpath = ddpath;
            deleteArchive = del;
            make_root = m_r;
            active = act;
            fw = new FileSystemWatcher(spath, "*.*");
            fw.IncludeSubdirectories = true;
            fw.EnableRaisingEvents = true;
            fw.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.Attributes;

            // Only Changed is handled, so an archive is picked up on a write, size or attribute
            // change rather than on creation alone.
            fw.Changed += new FileSystemEventHandler(fw_Changed);
        }

        public void Extract(string file)
        {
            FileStream fs = null;
            // Opening for write fails while another process still holds the file, so this retries
            // with no pause until the copy finishes.
            while (fs == null)
            {
                try
                {
                    fs = File.Open(file, FileMode.Open, FileAccess.Write);

                }
                catch
                {
                    
                }
            }
            fs.Close();
            IArchive archive = null;
            
            


            try
            {
                // Polls once a second until the running extraction clears work, then claims it for
                // this thread.
                lock (this)
                {
                    while (work)
                    {
                        Thread.Sleep(1000);
                    }
                    work = true;
                }
                archive = ArchiveFactory.Open(file);
                begin = file;
                int i = 0;
               
                foreach (IArchiveEntry entry in archive.Entries)
                {
                    i++;
                    // Only the first entry decides: if make_root is set and that entry is a file,
                    // dpath\photos is created for photos.zip; if it is a directory, entries go
                    // straight into dpath.
                    if (i == 1 && !entry.IsDirectory && make_root)
                    {
                        Directory.CreateDirectory(dpath + "\\" + Path.GetFileNameWithoutExtension(file));
                        root = "\\" + Path.GetFileNameWithoutExtension(file);
                    }
                    // Every key is logged, including directories and encrypted entries, which are
                    // not extracted.
                    log.Add(entry.Key);
                    if (!entry.IsDirectory && !entry.IsEncrypted)
                    {
                        FileSize = entry.Size;
                        FileName = entry.Key;
                        // A nested archive is written flat into spath, inside the watched tree, so
                        // its write can start another Extract that waits on work.
                        if (entry.Key.EndsWith(".zip") || entry.Key.EndsWith(".rar") || entry.Key.EndsWith(".gz") || entry.Key.EndsWith(".iso") || entry.Key.EndsWith(".tar"))
                        {
                            entry.WriteToDirectory(spath, new ExtractionOptions { Overwrite = true });
                        }
                        else
                        {
                            entry.WriteToDirectory(dpath + root, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                        }
                        
                    }
                }
                finish = file;
                work = false;
                root = "";
                // The archive is disposed before File.Delete, because an open archive keeps the
                // file in use.
                archive.Dispose();
                archive = null;
                if (deleteArchive) File.Delete(file);
                accept_file = "";
            }
            catch(Exception e)
            {
                // On failure the same state is reset as on success, but the source archive is
                // kept.
                MessageBox.Show("解压缩时错误 '"+e.Message);
                finish = file;
                work = false;
                root = "";
                if (archive != null)
                    archive.Dispose();
                archive = null;
                accept_file = "";
            }
        }

        private void fw_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {

                if ((e.FullPath.EndsWith(".zip") || e.FullPath.EndsWith(".rar") || e.FullPath.EndsWith(".gz") || e.FullPath.EndsWith(".iso") || e.FullPath.EndsWith(".tar")) && active)
                {
                    // Repeated events for the path already handed off are ignored until Extract
                    // clears accept_file.
                    if (accept_file != e.FullPath)
                    {
                        accept_file = e.FullPath;
                        ThreadStart d = delegate()
                        {
                            Extract(e.FullPath); 
                        };
                        Thread t = new Thread(d);
                        t.Start();
                    }
                }
            }
            catch
            {

            }
        }
        public void Close()
        {
            fw.Dispose();
            fw = null;
        }
    }
}

/*
 * Keeps a list of watch entries, each a Dirs object stored in the Tag of one ListView row, and
 * lets the user add, remove, save and load them. A one-second timer copies each entry's progress
 * into the status column and mirrors the selected entry's log into the list box. The same timer
 * restores the window when a flag file appears beside the executable. Row check boxes write back
 * to each entry's active flag, and an entry is closed when its row is removed or the form closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace AutoWinRarZip
{
    public partial class MainForm : Form
    {
        private Preferences pref = new Preferences();
        private const string listFilter = "列表文件|*.txt|所有文件|*.*";

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cells follow the column order: source, target, delete, root, status. The status cell
        /// starts empty and is filled by the timer. The Dirs goes into Tag so every handler can
        /// reach it from its row.
        /// </summary>
        private void AddDirs(Dirs d)
        {
            ListViewItem item = new ListViewItem(new string[] { d.spath, d.dpath, d.deleteArchive ? "是" : "否", d.make_root ? "是" : "否", "" });
            item.Tag = d;
            item.Checked = d.active;
            listView1.Items.Add(item);
        }

        public void SaveList(string file)
        {
            List<string> lines = new List<string>();
            foreach (ListViewItem item in listView1.Items)
            {
                Dirs d = (Dirs)item.Tag;
                // Writes one line per row as source|target|deleteArchive|active|make_root. A bool
                // concatenates as True or False, which is the form LoadList parses back.
                lines.Add(d.spath + "|" + d.dpath + "|" + d.deleteArchive + "|" + d.active + "|" + d.make_root);
            }
            File.WriteAllLines(file, lines);
        }

        public void LoadList(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                // Fields must follow the SaveList order. A line with fewer than five fields, or a
                // field that is not a boolean, throws, and rows added before it stay in the list.
                string[] p = line.Split('|');
                AddDirs(new Dirs(p[0], p[1], bool.Parse(p[2]), bool.Parse(p[3]), bool.Parse(p[4])));
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string spath = pref.path("选择要监视的文件夹");
            // An empty answer to either prompt adds nothing; new entries always start active.
            if (spath == "") return;
            string dpath = pref.path("选择解压目标文件夹");
            if (dpath == "") return;
            AddDirs(new Dirs(spath, dpath, checkBox1.Checked, true, checkBox2.Checked));
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Always takes the first selected row, because removing a row shrinks SelectedItems.
            while (listView1.SelectedItems.Count > 0)
            {
                ((Dirs)listView1.SelectedItems[0].Tag).Close();
                listView1.SelectedItems[0].Remove();
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            string file = pref.saveFilename("保存列表", listFilter);
            if (file != null) SaveList(file);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            string file = pref.openFilename("载入列表", listFilter);
            if (file != null) LoadList(file);
        }

        private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ((Dirs)e.Item.Tag).active = e.Item.Checked;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                Dirs d = (Dirs)item.Tag;
                item.SubItems[4].Text = d.work ? "正在解压 " + d.begin + ": " + d.FileName + " (" + d.FileSize + " 字节)" : d.finish;
            }
            Dirs s = listView1.SelectedItems.Count > 0 ? (Dirs)listView1.SelectedItems[0].Tag : null;
            // Rebuilds the log only when the selection changes or the log count differs from the
            // lines shown. For example, 3 log lines against 2 shown lines triggers a rebuild.
            if (s != listBox1.Tag || s != null && s.log.Count != listBox1.Items.Count)
            {
                listBox1.Tag = s;
                listBox1.Items.Clear();
                if (s != null)
                {
                    foreach (string line in s.log.ToArray())
                    {
                        listBox1.Items.Add(line ?? "");
                    }
                }
            }
            string flg = Path.GetDirectoryName(Application.ExecutablePath) + "\\show.flg";
            if (File.Exists(flg))
            {
                // The flag is deleted before the window is shown, so later ticks do not restore
                // the window again.
                File.Delete(flg);
                Show();
                WindowState = FormWindowState.Normal;
                Activate();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                ((Dirs)item.Tag).Close();
            }
        }
    }
}

using System.Windows.Forms;

namespace AutoWinRarZip
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listView1 = new ListView();
            this.listBox1 = new ListBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.Add("源文件夹", 200);
            this.listView1.Columns.Add("目标文件夹", 200);
            this.listView1.Columns.Add("删除压缩包", 80);
            this.listView1.Columns.Add("根文件夹", 80);
            this.listView1.Columns.Add("状态", 300);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            this.listView1.ItemChecked += new ItemCheckedEventHandler(this.listView1_ItemChecked);
            this.listBox1.Dock = DockStyle.Bottom;
            this.listBox1.Height = 120;
            this.listBox1.Name = "listBox1";
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.AddRange(new Control[] { this.button1, this.button2, this.button3, this.button4, this.checkBox1, this.checkBox2 });
            this.flowLayoutPanel1.Dock = DockStyle.Top;
            this.button1.Text = "添加";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button2.Name = "button2";
            this.button2.Text = "删除";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button3.Text = "保存列表";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.button4.Text = "载入列表";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.Text = "解压后删除压缩包";
            this.checkBox2.AutoSize = true;
            this.checkBox2.Text = "创建根文件夹";
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.ClientSize = new System.Drawing.Size(880, 420);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Text = "AutoWinRarZip 自动解压";
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ListView listView1;
        private ListBox listBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Timer timer1;
    }
}

/*
 * Reads the key=value management file beside the executable, then builds four ComPortControl
 * channel panels in a two-by-two grid. Each panel is given the driver type, folder and equipment
 * read from that file, so the file must be read before the panels are created. Guide messages from
 * any panel go to the status bar. A lost port closes that panel and shows a warning. Closing the
 * window closes every panel's port.
 */
namespace Counter_VELRANIX_Ch4 {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using WinForm_Class_VELRANIX;

    /// <summary>
    /// Main window: four channel panels, the File menu with the settings dialog, and the
    /// management file beside the executable (Setting_File, Driver_Type, Equipment and Folder as
    /// key=value lines), read at start and written by Save_Managefile.
    /// </summary>
    public class Form_Main : Form {
        public string Setting_File = "";
        public string Setting_Driver_Type = "Pulse";
        private string Equipment = "Driver";
        /// <summary>
        /// Static, because instance field initializers may not read other instance fields; Folder
        /// and Manage_File below are built from it.
        /// </summary>
        private static string Exe_Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        /// <summary>
        /// Default log folder, kept when the management file has no Folder line.
        /// </summary>
        private string Folder = Exe_Folder;
        private string Manage_File = Path.Combine(Exe_Folder, "Counter_VELRANIX_Ch4_Manage.txt");
        private ComPortControl[] Ch_Panel = new ComPortControl[4];

        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnu_File;
        private ToolStripMenuItem mnu_Setting;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnu_Exit;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel stb_Guide_Msg;
        private TableLayoutPanel tbl_Channel;

        public Form_Main() {
            InitializeComponent();
            // Must run before the loop: each panel copies these values once at creation, and later
            // changes to the fields do not reach the panels.
            Read_Managefile();
            for (int c = 0; c < Ch_Panel.Length; c++) {
                // The "{0:0}" format with c + 1 gives the captions "Ch 1" to "Ch 4".
                ComPortControl panel = new ComPortControl(ComPortControl.Model_VER.NORMAL, string.Format("Ch {0:0}", c + 1));
                panel.Dock = DockStyle.Fill;
                panel.Driver_Type = Setting_Driver_Type;
                panel.SetFolder = Folder;
                panel.Equipment = Equipment;
                panel.GuideMessage += new ComPortControl.GuideDelegate(this.Ch_Panel_GuideMessage);
                panel.Aborted += new ComPortControl.AbortDelegate(this.Ch_Panel_Aborted);
                Ch_Panel[c] = panel;
                // Column is c % 2 and row is c / 2, so channels 0, 1, 2 and 3 go to cells (0,0),
                // (1,0), (0,1) and (1,1).
                tbl_Channel.Controls.Add(panel, c % 2, c / 2);
            }
        }
        /// <summary>
        /// 管理ファイル読込み（無い場合は初期値）
        /// </summary>
        private void Read_Managefile() {
            // With no file, every field keeps its initializer value.
            if (!File.Exists(Manage_File)) {
                return;
            }
            foreach (string line in File.ReadAllLines(Manage_File)) {
                // Splits at the first '=', so the value may itself contain '='. For example,
                // "Folder=D:\a=b" gives the key Folder and the value "D:\a=b". Lines without '='
                // and unknown keys are skipped, and a repeated key keeps its last value. Nothing
                // is trimmed, so "Driver_Type = Pulse" does not match any key.
                int p = line.IndexOf('=');
                if (p < 0) {
                    continue;
                }
                string value = line.Substring(p + 1);
                switch (line.Substring(0, p)) {
                    case "Setting_File":
                        Setting_File = value;
                        break;
                    case "Driver_Type":
                        Setting_Driver_Type = value;
                        break;
                    case "Equipment":
                        Equipment = value;
                        break;
                    case "Folder":
                        Folder = value;
                        break;
                }
            }
        }
        /// <summary>
        /// 管理ファイル保存
        /// </summary>
        public void Save_Managefile() {
            try {
                // Rewrites the whole file as four lines in fixed order, the same keys
                // Read_Managefile accepts. Any write failure is caught and reported in a dialog
                // instead of being thrown.
                File.WriteAllLines(Manage_File, new string[] { "Setting_File=" + Setting_File,
                    "Driver_Type=" + Setting_Driver_Type, "Equipment=" + Equipment, "Folder=" + Folder });
            } catch {
                MessageBox.Show("Can not save the management file.\r\n" + Manage_File, "File save", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// ポート切断の通知
        /// </summary>
        public void COM_Abort_Process(string portname) {
            string msg = "The connection of the " + portname + " port was lost.\t\r\n" +
                "Please check the connection of the " + portname + " port.\t";
            MessageBox.Show(msg, "Serial Port Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        private void Ch_Panel_GuideMessage(object sender, string message) {
            stb_Guide_Msg.Text = message;
        }
        private void Ch_Panel_Aborted(object sender, string portname) {
            // Raised on the receive thread, so the panel is closed on the UI thread.
            ComPortControl panel = (ComPortControl)sender;
            // BeginInvoke queues the work and returns at once, so the raising thread does not wait
            // for the message box.
            this.BeginInvoke(new MethodInvoker(delegate {
                panel.Serial_Close();
                COM_Abort_Process(portname);
            }));
        }
        private void mnu_Setting_Click(object sender, EventArgs e) {
            Form_Set_Special frm = new Form_Set_Special(Setting_Driver_Type, Equipment);
            frm.ShowDialog(this);
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            frm.Dispose();
        }
        private void mnu_Exit_Click(object sender, EventArgs e) {
            this.Close();
        }
        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e) {
            // No port or receive thread may stay open after the window closes.
            foreach (ComPortControl panel in Ch_Panel) {
                // Every slot was filled in the constructor, so no entry is null here.
                panel.Serial_Close();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.stb_Guide_Msg = new System.Windows.Forms.ToolStripStatusLabel();
            this.tbl_Channel = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_File});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // mnu_File
            // 
            this.mnu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Setting,
            this.toolStripSeparator1,
            this.mnu_Exit});
            this.mnu_File.Name = "mnu_File";
            this.mnu_File.Text = "File(&F)";
            // 
            // mnu_Setting
            // 
            this.mnu_Setting.Name = "mnu_Setting";
            this.mnu_Setting.Text = "Environment Setting(&S)";
            this.mnu_Setting.Click += new System.EventHandler(this.mnu_Setting_Click);
            // 
            // mnu_Exit
            // 
            this.mnu_Exit.Name = "mnu_Exit";
            this.mnu_Exit.Text = "Exit(&X)";
            this.mnu_Exit.Click += new System.EventHandler(this.mnu_Exit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stb_Guide_Msg});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // stb_Guide_Msg
            // 
            this.stb_Guide_Msg.Name = "stb_Guide_Msg";
            this.stb_Guide_Msg.Spring = true;
            this.stb_Guide_Msg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbl_Channel
            // 
            this.tbl_Channel.ColumnCount = 2;
            this.tbl_Channel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tbl_Channel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tbl_Channel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbl_Channel.Name = "tbl_Channel";
            this.tbl_Channel.RowCount = 2;
            this.tbl_Channel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tbl_Channel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            // 
            // Form_Main
            // 
            this.ClientSize = new System.Drawing.Size(1270, 620);
            this.Controls.Add(this.tbl_Channel);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Counter 4 Channel";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Main_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

/*
 * A WinForms user control for choosing a COM port, opening it at 38400 baud, and viewing and
 * changing device settings on two panels that slide into view. A timer keeps the port list in step
 * with the ports the system reports. Connecting opens the port through the Serial_Port.Serial
 * wrapper, opens a data file and sends "INIT", while a response timer waits for a reply. Each
 * setting label in lbl_Array carries its set command in Tag; clicking a label or using the command
 * combo sends a message through Send_Command_Message. ComPortControl_Load must run before
 * Set_Comm_Method and the label handlers, because it fills lbl_Array and pic_Array.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO.Ports;


namespace WinForm_Class_VELRANIX
{
    public partial class ComPortControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Cleared on every successful connect, just before INIT is sent.
        /// </summary>
        private bool Initialize_Flag = false;
        /// <summary>
        /// Set to true on every successful connect.
        /// </summary>
        private bool ignore_detect = false;
        private const int Connect_Check_Time = 20000;
        private const char Char_CR = '\r';
        private const char Char_LF = '\n';
        /// <summary>
        /// One million, the same figure named in the unlock hint shown for pic_Reset_Count.
        /// </summary>
        private const int MAX_COUNT = 1000000;
        /// <summary>
        /// NORMAL builds the control with InitializeComponent; any other value builds it with
        /// InitializeLayout (see the constructor).
        /// </summary>
        public enum Model_VER
        {
            NORMAL,
            VELRANIX_SINGLE,
            DEMO
        }
        private ComPortControl.Model_VER model_ver;

        /// <summary>
        /// Wrapped with ArrayList.Synchronized so access is synchronized; each successful connect
        /// replaces it with a new, empty synchronized list.
        /// </summary>
        private ArrayList rcv_Msg = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// "Pulse" switches the count labels to pulses, and "Timer" selects two-decimal formatting
        /// in cmb_Command_TextChanged. Any other value gets the timer labels but the three-digit
        /// pulse formatting.
        /// </summary>
        private string driver_type = "";
        private string port_name;
        private int lbl_Result_Width;
        private int lbl_Result_Height;
        private Font lbl_Result_Font;
        /// <summary>
        /// Its ReceiveMessage and Aborted events are hooked in ComPortControl_Load; Status is
        /// compared with STATUS.Open throughout to decide whether commands may be sent.
        /// </summary>
        private Serial_Port.Serial sr_Port = new Serial_Port.Serial();
        private string Folder = "";
        private string FileName = "";
        private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("UTF-8");
        private string type_ver = "";
        /// <summary>
        /// Both entries are set to empty strings in ComPortControl_Load.
        /// </summary>
        private string[] Count_Timer = new string[2];
        /// <summary>
        /// The nine setting value labels, filled in ComPortControl_Load. Their order fixes which
        /// set command each label carries in Tag, so reordering them changes what a click sends.
        /// </summary>
        private Label[] lbl_Array = new Label[9];
        /// <summary>
        /// Five indicator pictures. Each one's Tag holds a colour name such as "Gray", and every
        /// Tag change is followed by Refresh.
        /// </summary>
        private PictureBox[] pic_Array = new PictureBox[5];
        /// <summary>
        /// Ten query codes. ComPortControl_Load turns each into a set command by replacing Q with S
        /// and appending ':', e.g. "Qc" becomes "Sc:".
        /// </summary>
        private String[] command = new string[]{"QP", "Qn", "Qc", "QC", "Qt", "Qr", "Qd", "QU", "Qo","QG"};
        /// <summary>
        /// The command text that btn_Send_Click sends, built in cmb_Command_TextChanged from the
        /// combo text.
        /// </summary>
        private string Set_Command;
        /// <summary>
        /// Holds outgoing messages. A connect starts it with only "INIT", and the no-response tick
        /// empties it.
        /// </summary>
        private ArrayList Send_Command = new ArrayList();
        private Timer tmr_TCP_Check = new Timer();
        private bool chk_msg = false;
        private System.ComponentModel.IContainer components = null;
        private Panel pnl_Base;
        private ToolStrip toolStrip1;
        private ToolStripLabel tsl_Data;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel tsl_Connect;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel1;
        private GroupBox gp_Color;
        private PictureBox pic_Yellow;
        private PictureBox pic_Gold;
        private PictureBox pictureBox9;
        private PictureBox pic_LemonChiffon;
        private PictureBox pic_Green_Yellow;
        private PictureBox pic_Dark_Green;
        private PictureBox pictureBox7;
        private PictureBox pictureBox8;
        private PictureBox pic_Red;
        private PictureBox pic_Pink;
        private PictureBox pic_DarkGray;
        private PictureBox pic_Gainsboro;
        private Panel pnl_Connect;
        private Label lbl_Over_Short;
        private Label lbl_System_Set;
        private Label lbl_REV_Timer;
        private Label lbl_Work_Reset;
        private Label lbl_Count_Timer;
        private Label lbl_Base_Count;
        private Label lbl_System_Use;
        private Label lbl_OVR_SHRT_Title;
        private Label lbl_Sys_Set_Title;
        private Label lbl_Rev_Title;
        private Label lbl_Work_R_Title;
        private Label lbl_CNT_T_Title;
        private Label lbl_Count_Title;
        private Label lbl_S_Use_Title;
        private Button btn_Send;
        private ComboBox cmb_Command;
        private Button btn_Clear;
        private ListBox lst_Rcv_Msg;
        private Button btn_Open;
        private Label lbl_Comm;
        private Label label1;
        private Panel pnl_Data;
        private Label lbl_Reset;
        private PictureBox pic_Reset;
        private Label lbl_Work;
        private Label lbl_Torque;
        private Label lbl_Lever;
        private PictureBox pic_Torque;
        private PictureBox pic_Lever;
        private PictureBox pic_Work;
        private Label lbl_Time_Unit;
        private Label lbl_Time;
        private Label lbl_Base_No;
        private Label label4;
        private Label lbl_Count;
        private Label lbl_Result;
        private Timer tmr_Panel_Slide;
        private Timer tmr_Reset;
        private Timer tmr_Response;
        private Label label7;
        private Label lbl_Ope_Lock;
        private PictureBox pic_Reset_Count;
        private TextBox txt_Dummy;
        private Timer tmr_Torque;
        private Label lbl_Ignore_Time;
        private Label label2;
        private Timer tmr_Port_Check;
        private PictureBox pic_PowderBlue;
        private PictureBox pic_SteelBlue;
        private Timer tmr_Combo_Sel;
        private Label lbl_Lever_Ope;
        private PictureBox pic_Lever_Ope;
        private Label lbl_Data_Header;
        private Label lbl_Connect_Header;
        private ComboBox cmb_Port;
        private ComboBox cmb_Rate;
        private Label label6;
        private Label label3;
        private Label channelNoALabel;
        private Label channelNoBLabel;
        #region デリゲート処理  --- ここから ---
        /// <summary>
        /// Each event below is raised through a private helper that makes the call only when a
        /// handler is attached, so raising an event with no subscriber does nothing.
        /// </summary>
        public delegate void GuideDelegate(object sender, string message);
        public event GuideDelegate GuideMessage;
        /// <summary>
        /// The MouseEnter handlers pass hint text here, and Obj_MouseLeave passes an empty string
        /// to clear the hint.
        /// </summary>
        private void Guide_Message(String message)
        {
            if (GuideMessage != null)
            {
                this.GuideMessage(this, message);
            }
        }
        public delegate void SendDelegate(object sender, string message);
        public event SendDelegate SendMessage;
        private void Send_Message(String message)
        {
            if (SendMessage != null)
            {
                this.SendMessage(this, message);
            }
        }
        public delegate void ChangeDelegate(object sender, System.EventArgs e);
        public event ChangeDelegate DriverType_Change;
        private void Driver_Type_Change(EventArgs e)
        {
            if (DriverType_Change != null)
            {
                this.DriverType_Change(this, e);
            }
        }
        public delegate void AbortDelegate(object sender, string portname);
        public event AbortDelegate Aborted;
        private void Abort_Message(String portname)
        {
            if (Aborted != null)
            {
                this.Aborted(this, portname);
            }
        }
        public delegate void IgnoreDelegate(object sender, string portname);
        public event IgnoreDelegate IgnoreDetected;
        private void Ignore_Message(String portname)
        {
            if (IgnoreDetected != null)
            {
                this.IgnoreDetected(this, portname);
            }
        }
        #endregion --- ここまで ---
        // ポート接続パターン設定
        public void Set_Comm_Method()
        {
            // Resets the connect view and rebuilds the port list. lbl_Array must already hold its
            // labels, which ComPortControl_Load does before calling this.
            lst_Rcv_Msg.Items.Clear();
            for (int i = 0; i < lbl_Array.Length; i++)
            {
                lbl_Array[i].Text = "";
            }
            // The data header copies the connect header, so both panels show the header text given
            // to the constructor.
            lbl_Connect_Header.Text = type_ver;
            lbl_Data_Header.Text = lbl_Connect_Header.Text;
            // Emptying the list first means the immediate tick below finds no lost ports and adds
            // every reported port, in numeric order.
            cmb_Port.Items.Clear();
            tmr_Port_Check_Tick(tmr_Port_Check, new System.EventArgs());
            tmr_Port_Check.Enabled = true;
            lbl_Comm.Visible = true;
            cmb_Port.Visible = true;
            btn_Open.Text = "Connect";
            // Connect is enabled only when at least one port was found. With no COM ports, the
            // button is disabled and coloured PeachPuff.
            if (cmb_Port.Items.Count > 0)
            {
                btn_Open.Enabled = true;
                btn_Open.BackColor = System.Drawing.Color.SandyBrown;
            }
            else
            {
                btn_Open.Enabled = false;
                btn_Open.BackColor = System.Drawing.Color.PeachPuff;
            }
        }
        /// <summary>
        /// The model value chooses which layout routine builds the controls. The header is stored
        /// for Set_Comm_Method to put on both panel headers.
        /// </summary>
        public ComPortControl(ComPortControl.Model_VER model,string header)
        {
            model_ver = model;
            if (model_ver == Model_VER.NORMAL)
            {
                InitializeComponent();
            }
            else
            {
                InitializeLayout();
            }
            type_ver = header;
        }
        /// <summary>
        /// Setting "Pulse" relabels the count fields in pulses, and every other value relabels them
        /// as a timer in ms. The setter does not raise DriverType_Change.
        /// </summary>
        public string Driver_Type
        {
            get
            {
                return driver_type;
            }
            set
            {
                driver_type = value;
                switch (driver_type)
                {
                    case "Pulse":
                        lbl_CNT_T_Title.Text = "Count pulse(c/C)";
                        lbl_Time_Unit.Text = "pulse";
                        break;
                    default:
                        lbl_CNT_T_Title.Text = "Count timer(c/C)";
                        lbl_Time_Unit.Text = "ms";
                        break;
                }
            }
        }
        public string SetFolder
        {
            set
            {
                Folder = value;
            }
        }
        /// <summary>
        /// True only while the wrapper reports STATUS.Open.
        /// </summary>
        public bool SerialStatus
        {
            get
            {
                return sr_Port.Status == Serial_Port.Serial.STATUS.Open;
            }
        }
        /// <summary>
        /// Closes the link. If the data panel is showing (tsl_Connect is enabled only then), it
        /// also switches back to the connect panel.
        /// </summary>
        public void Serial_Close()       // ポート閉じた
        {
            Serial_Close_Proc();
            if (tsl_Connect.Enabled)
            {
                tsl_Connect_Click(tsl_Connect, new System.EventArgs());
            }
        }
        /// <summary>
        /// Starts or stops the periodic port list refresh done by tmr_Port_Check_Tick.
        /// </summary>
        public bool port_Check
        {
            get
            {
                return tmr_Port_Check.Enabled;
            }
            set
            {
                tmr_Port_Check.Enabled = value;
            }
        }
        /// <summary>
        /// "Driver" hides both channel labels; any other value shows them.
        /// </summary>
        public string Equipment
        {
            set
            {
                if (value == "Driver")
                {
                    channelNoALabel.Visible = false;
                    channelNoBLabel.Visible = false;
                }
                else
                {
                    channelNoALabel.Visible = true;
                    channelNoBLabel.Visible = true;
                }
            }
        }
        private void ComPortControl_Load(object sender, System.EventArgs e)
        {
            // The rate combo starts at "±0%" and stays disabled until a port is connected.
            cmb_Rate.Text = "±0%";
            this.cmb_Rate.Enabled = false;
            // Calls the base panel's resize handler directly to lay the control out once at load.
            this.pnl_Base_Resize(pnl_Base, e);
            this.pnl_Data.Visible = false;
            this.pnl_Connect.Visible = false;
            this.pnl_Connect.BringToFront();
            this.lbl_Base_No.Text = "0";
            this.lbl_Count.Text = "0";
            this.lbl_Time.Text = "0";
            this.lbl_Result.Text = "";
            this.channelNoALabel.Text = "";
            this.channelNoBLabel.Text = "";
            this.Count_Timer[0] = "";
            this.Count_Timer[1] = "";
            // These slots must be filled before Set_Comm_Method runs below, because it clears the
            // text of every lbl_Array entry.
            lbl_Array[0] = this.lbl_System_Use;
            lbl_Array[1] = this.lbl_Base_Count;
            lbl_Array[2] = this.lbl_Count_Timer;
            lbl_Array[3] = this.lbl_Work_Reset;
            lbl_Array[4] = this.lbl_REV_Timer;
            lbl_Array[5] = this.lbl_System_Set;
            lbl_Array[6] = this.lbl_Over_Short;
            lbl_Array[7] = this.lbl_Ope_Lock;
            lbl_Array[8] = this.lbl_Ignore_Time;
            pic_Array[0] = this.pic_Work;
            pic_Array[1] = this.pic_Lever_Ope;
            pic_Array[2] = this.pic_Lever;
            pic_Array[3] = this.pic_Torque;
            pic_Array[4] = this.pic_Reset;
            Set_Comm_Method();
            this.cmb_Command.Items.Clear();
            // Command indices 0 to 2 tag lbl_Array 0 to 2, index 3 ("QC" becoming "SC:") tags no
            // label, and indices 4 to 9 tag lbl_Array 3 to 8. For example, "Qt" at i = 4 becomes
            // "St:" on lbl_Work_Reset, and "Qo" at i = 8 becomes "So:" on lbl_Ope_Lock.
            for (int i = 0; i < command.Length; i++)
            {
                string tmp = command[i].Replace("Q", "S") + ":";
                this.cmb_Command.Items.Add(tmp);
                if (i < 3)
                {
                    lbl_Array[i].Tag = tmp;
                    lbl_Array[i].Text = "";
                }
                else if (i >= 4)
                {
                    lbl_Array[i - 1].Tag = tmp;
                    lbl_Array[i - 1].Text = "";
                }
            }
            if (this.btn_Open.Text == "DisConn.")
            {
                btn_Open_Click(btn_Open, e);
            }
            // Shows the connect panel and runs its toolbar handler, so the panel slides in from
            // the right at startup.
            this.pnl_Connect.Visible = true;
            this.tsl_Connect_Click(tsl_Connect, e);
            sr_Port.ReceiveMessage += new Serial_Port.Serial.ReceiveDelegate(sr_Port_ReceiveMessage);
            sr_Port.Aborted += new Serial_Port.Serial.AbortDelegate(sr_Port_Aborted);
            // lbl_Result's starting size and font are stored before its Resize handler is
            // attached.
            lbl_Result_Width = lbl_Result.Width;
            lbl_Result_Height = lbl_Result.Height;
            lbl_Result_Font = lbl_Result.Font;
            this.lbl_Result.Resize +=
                new System.EventHandler(this.lbl_Result_Resize);
            // Focus is parked on txt_Dummy here and in many handlers, which moves it off the
            // control just used.
            txt_Dummy.Select();
        }
        /// <summary>
        /// Brings cmb_Port in line with SerialPort.GetPortNames. The first pass removes items that
        /// are no longer reported. If that empties the selection, it disconnects an open link and
        /// selects the first remaining port. The second pass adds newly seen ports, sorted by
        /// number.
        /// </summary>
        private void tmr_Port_Check_Tick(object sender, System.EventArgs e)     // COMポート接続チェック
        {
            int i;
            ArrayList lost_ports = new ArrayList();
            ArrayList com_no = new ArrayList();
            string[] port_names = System.IO.Ports.SerialPort.GetPortNames();
            string text;
            // Lost items are collected first and removed afterwards, because changing Items while
            // a foreach enumerates them throws InvalidOperationException.
            foreach (string item in cmb_Port.Items)
            {
                for (i = 0; i < port_names.Length; i++)
                {
                    if (port_names[i] == item)
                    {
                        break;
                    }
                }
                // i reaches the array length only when the inner loop found no reported name equal
                // to this item.
                if (i == port_names.Length)
                {
                    lost_ports.Add(item);
                }
            }
            if (lost_ports.Count > 0)
            {
                for (i = 0; i < lost_ports.Count; i++)
                {
                    cmb_Port.Items.Remove(lost_ports[i].ToString());
                }
                // The combo text becomes empty when the selected port was one of the removed
                // items.
                if (cmb_Port.Text == "")
                {
                    if (btn_Open.Text == "DisConn.")
                    {
                        btn_Open_Click(btn_Open, e);
                    }
                    if (cmb_Port.Items.Count > 0)
                    {
                        cmb_Port.SelectedIndex = 0;
                    }
                    else
                    {
                        btn_Open.Enabled = false;
                        btn_Open.BackColor = System.Drawing.Color.Silver;
                    }
                }
            }
            foreach (string item in port_names)
            {
                // Each name is parsed as "COM" followed by digits; a name in another form makes
                // int.Parse throw a FormatException out of this tick.
                i = int.Parse(item.Replace("COM", ""));
                com_no.Add(i);
            }
            // Sorting numbers instead of strings puts COM3 before COM10. Only the new ports are
            // sorted, because new items are appended after the items already listed.
            com_no.Sort();
            foreach (int item in com_no)
            {
                text = "COM" + item.ToString();
                // The IndexOf check keeps a port that is already listed from being added a second
                // time.
                if (cmb_Port.Items.IndexOf(text) < 0)
                {
                    cmb_Port.Items.Add(text);
                }
            }
            // When nothing is selected, the first port is picked and Connect is enabled; with no
            // ports at all, Connect is disabled and greyed.
            if (cmb_Port.Text == "")
            {
                if (cmb_Port.Items.Count > 0)
                {
                    cmb_Port.SelectedIndex = 0;
                    btn_Open.Enabled = true;
                    btn_Open.BackColor = System.Drawing.Color.SandyBrown;
                }
                else
                {
                    btn_Open.Enabled = false;
                    btn_Open.BackColor = System.Drawing.Color.Silver;
                }
            }
        }
        /// <summary>
        /// Moves the panel stored in the timer's Tag 50 px left per tick and stops once the next
        /// step would reach 0 or below, pinning the panel at 1. For example, Left 230 goes to 180,
        /// 130, 80 and 30, and then to 1.
        /// </summary>
        private void tmr_Panel_Slide_Tick(object sender, System.EventArgs e)
        {
            Panel pnl = (Panel)tmr_Panel_Slide.Tag;
            if (pnl.Left - 50 > 0)
            {
                pnl.Left = pnl.Left - 50;
            }
            else
            {
                pnl.Left = 1;
                tmr_Panel_Slide.Enabled = false;
            }
        }
        /// <summary>
        /// Shows the data panel. It starts just off the connect panel's right edge and slides left;
        /// the toolbar button for the visible panel is disabled, so only the other one can be
        /// clicked.
        /// </summary>
        private void tsl_Data_Click(object sender, System.EventArgs e)
        {
            this.tsl_Data.Enabled = false;
            this.tsl_Connect.Enabled = true;
            this.pnl_Connect.Visible = false;
            this.pnl_Data.Visible = true;
            this.pnl_Data.Left = this.pnl_Connect.Width;
            this.pnl_Data.BringToFront();
            this.tmr_Panel_Slide.Tag = pnl_Data;
            this.tmr_Panel_Slide.Enabled = true;
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Mirrors tsl_Data_Click for the connect panel, starting it at the data panel's width
        /// before the slide.
        /// </summary>
        private void tsl_Connect_Click(object sender, System.EventArgs e)
        {
            this.tsl_Connect.Enabled = false;
            this.tsl_Data.Enabled = true;
            this.pnl_Connect.Visible = true;
            this.pnl_Data.Visible = false;
            this.pnl_Connect.Left = this.pnl_Data.Width;
            this.pnl_Connect.BringToFront();
            this.tmr_Panel_Slide.Tag = pnl_Connect;
            this.tmr_Panel_Slide.Enabled = true;
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// A one-shot: the timer stops itself and greys the picture box held in its Tag, so any
        /// timer using this handler needs a PictureBox in Tag.
        /// </summary>
        private void tmr_Reset_Tick(object sender, System.EventArgs e)
        {
            Timer tmr = (Timer)sender;
            tmr.Enabled = false;
            PictureBox pic = (PictureBox)tmr.Tag;
            pic.Tag = "Gray";
            pic.Refresh();
        }
        /// <summary>
        /// Reaching this tick means the response timer was still running when its interval ran out.
        /// It stops itself, drops the pending messages and warns the user about the selected port.
        /// </summary>
        private void tmr_Response_Tick(object sender, System.EventArgs e)
        {
            tmr_Response.Enabled = false;
            Send_Command = new ArrayList();
            string text1 = "There is no response.\t\r\n" +
                "Please check the connection of the " +
                cmb_Port.Text +
                " port.\t";
            string text2 = "Serial Port Connection";
            MessageBox.Show(text1, text2, MessageBoxButtons.OK,MessageBoxIcon.Warning);
        }
        /// <summary>
        /// The button text doubles as the connection state. "Connect" opens the port and the data
        /// file and sends INIT; any other text closes the link.
        /// </summary>
        private void btn_Open_Click(object sender, System.EventArgs e) // Serial Port Open
        {
            txt_Dummy.Focus();
            if (btn_Open.Text == "Connect")
            {
                string text;
                try
                {
                    port_name = cmb_Port.Text;
                    // The baud rate is fixed, and parity is None.
                    int baud_rate = 38400;
                    string title;
                    bool open_flag = sr_Port.Open_Proc(port_name, baud_rate, Serial_Port.Serial.PARITY.None);
                    if (!open_flag)
                    {
                        text = cmb_Port.Text + " can not open.\t";
                        MessageBox.Show(text, "COM Port Open", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    else
                    {
                        string prefix = cmb_Port.Text + "_";
                        // The data file prefix is the port name plus an underscore, e.g. "COM3_".
                        // If the file cannot be opened, the port that was just opened is closed
                        // again.
                        if (SaveFile_Open_Close(true, prefix)) // ファイル作成
                        {
                            // Indicators are greyed and value labels blanked, so readings from an
                            // earlier session are not shown on the new link.
                            for (int j = 0; j < pic_Array.Length; j++)
                            {
                                pic_Array[j].Tag = "Gray";
                                pic_Array[j].Refresh();
                            }
                            channelNoALabel.Text = "";
                            channelNoBLabel.Text = "";
                            for (int j = 0; j < lbl_Array.Length; j++)
                            {
                                lbl_Array[j].BackColor = System.Drawing.Color.White;
                                lbl_Array[j].Text = "";
                            }
                            Initialize_Flag = false;
                            ignore_detect = true;
                            pic_Reset.Tag = "Gray";
                            pic_Reset.Refresh();
                            // A new receive list and a send queue holding only "INIT";
                            // Send_Command[0] is the message sent below.
                            rcv_Msg = ArrayList.Synchronized(new ArrayList());
                            Send_Command = new ArrayList();
                            Send_Command.Add("INIT");
                            btn_Open.Text = "DisConn.";
                            // With the port now open, this clears the list box and calls
                            // Buf_Clear(true).
                            btn_Clear_Click(sender, e);
                            if (cmb_Command.Text != "")
                            {
                                btn_Send.Enabled = true;
                                btn_Send.BackColor = System.Drawing.Color.SandyBrown;
                            }
                            // The port combo is locked while connected, so the selected port stays
                            // the one that is open.
                            this.cmb_Rate.Enabled = true;
                            this.cmb_Port.Enabled = false;
                            this.lbl_Result.BackColor = System.Drawing.Color.White;
                            this.lbl_Result.ForeColor = System.Drawing.Color.White;
                            this.lbl_Count.Text = "0";
                            this.lbl_Time.Text = "0";
                            this.pic_Reset_Count.Tag = "Gray";
                            this.pic_Reset_Count.Refresh();
                            lst_Rcv_Msg.Items.Clear();
                            cmb_Command.Text = "";
                            this.Refresh();
                            // The response timer starts just before INIT goes out. If it ticks
                            // first, the user sees the no-response warning.
                            tmr_Response.Enabled = true;
                            sr_Port.Send(Send_Command[0].ToString());
                            btn_Open_MouseEnter(btn_Open, e);
                        }
                        else
                        {
                            Serial_Close_Proc();
                            text = String.Format("Data collection file for {0:0} can not open.\r\n" +
                                "Please connect again to close the file.\t\r\n\r\n{1:0}", port_name, FileName);
                            title = String.Format("Data Collection file for {0:0}", port_name);
                            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                }
                catch
                {
                    text = cmb_Port.Text + "  can not open.\t\r\n\r\n" +
                        "Please check " + cmb_Port.Text +" port.";
                    MessageBox.Show(text, "COM Port Open", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    Serial_Close_Proc();
                }
            }
            else
            {
                // Disconnect path: closes everything, then refreshes the hint, which now reads as
                // an open hint because the button text is back to "Connect".
                Serial_Close_Proc();
                btn_Open_MouseEnter(btn_Open, e);
            }
        }
        /// <summary>
        /// The hint follows the current button text, so it says open while disconnected and close
        /// while connected.
        /// </summary>
        private void btn_Open_MouseEnter(object sender, System.EventArgs e)
        {
            if (btn_Open.Text == "Connect")
            {
                Guide_Message("Open the " + cmb_Port.Text + ".");
                this.Cursor = Cursors.Hand;
            }
            else
            {
                Guide_Message("Close the " + cmb_Port.Text + ".");
                this.Cursor = Cursors.Hand;
            }

        }
        private void Obj_MouseLeave(object sender, System.EventArgs e)
        {
            Guide_Message("");
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Returns the control to its disconnected state. It closes the port only if its status is
        /// Open, so it can also follow a failed open. It whitens the labels, greys two indicators,
        /// disables Send and Rate, frees the port combo and closes the data file.
        /// </summary>
        private void Serial_Close_Proc()
        {
            // No reply is awaited once the link is closed.
            tmr_Response.Enabled = false;
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                sr_Port.Close_Proc();
            }
            btn_Open.Text = "Connect";
            for (int j = 0; j < lbl_Array.Length; j++)
            {
                lbl_Array[j].BackColor = System.Drawing.Color.White;
            }
            cmb_Command.Text = "";
            cmb_Rate.Enabled = false;
            this.pic_Work.Tag = "Gray";
            this.pic_Work.Refresh();
            pic_Lever_Ope.Tag = "Gray";
            pic_Lever_Ope.Refresh();
            btn_Send.Enabled = false;
            btn_Send.BackColor = System.Drawing.Color.PeachPuff;
            cmb_Port.Enabled = true;
            SaveFile_Open_Close(false, "");
        }
        /// <summary>
        /// While connected, finds the label whose Tag equals the chosen command and hands its index
        /// to tmr_Combo_Sel, so the label is handled on that timer's tick rather than here.
        /// </summary>
        private void cmb_Command_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                int i = 0;
                for (; i < lbl_Array.Length; i++)
                {
                    if (lbl_Array[i].Tag.ToString() == cmb_Command.Text)
                    {
                        tmr_Combo_Sel.Tag = i;
                        tmr_Combo_Sel.Enabled = true;
                        break;
                    }
                }
                // i equals the array length only when no Tag matched, for example when a command
                // has no label; all highlights are then cleared.
                if (i == lbl_Array.Length)
                {
                    for (i = 0; i < lbl_Array.Length; i++)
                    {
                        lbl_Array[i].BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }
        private void cmb_Command_MouseEnter(object sender, System.EventArgs e)
        {
            Guide_Message("Select the set command, and set parameter.");
            this.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// Empty text clears the highlights and disables Send. Otherwise, while connected, it
        /// enables Send and builds Set_Command from the text. Before "Sc" or "SC" sets it, the
        /// count commands need a numeric value.
        /// </summary>
        private void cmb_Command_TextChanged(object sender, System.EventArgs e)
        {
            if (cmb_Command.Text == "")
            {
                for (int j = 0; j < lbl_Array.Length; j++)
                {
                    lbl_Array[j].BackColor = System.Drawing.Color.White;
                }
                btn_Send.Enabled = false;
                btn_Send.BackColor = System.Drawing.Color.PeachPuff;
                txt_Dummy.Focus();
            }
            else if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                btn_Send.Enabled = true;
                btn_Send.BackColor = System.Drawing.Color.SandyBrown;
                string[] result = cmb_Command.Text.Split(':');
                switch (result[0])
                {
                    // lbl_Count_Timer's Tag is retagged with whichever of the two count prefixes
                    // was typed, so Tag matching finds that label for either one.
                    case "SC":
                    case "Sc":
                        lbl_Array[2].Tag = result[0] + ":";
                        float count;
                        if (result.Length > 1 && float.TryParse(result[1], out count))
                        {
                            // Timer counts are kept with two decimals and pulse counts as whole
                            // numbers padded to three digits, e.g. 7 becomes "007".
                            if (driver_type == "Timer")
                            {
                                result[1] = String.Format("{0:0.00}", count);
                            }
                            else
                            {
                                result[1] = String.Format("{0:000}", count);
                            }
                            // For example, "SC:2" with driver_type "Timer" gives Set_Command
                            // "SC:2.00", which btn_Send_Click later sends as "SC:200" after
                            // removing the dot.
                            Set_Command = result[0] + ":" + result[1];
                        }
                        else
                        {
                            // A count command without a number is not offered for sending.
                            btn_Send.Enabled = false;
                            btn_Send.BackColor = System.Drawing.Color.PeachPuff;
                        }
                        break;
                    // Any other command is kept exactly as typed.
                    default:
                        Set_Command = cmb_Command.Text;
                        break;
                }
            }
        }
        /// <summary>
        /// A one-shot that handles the label chosen in cmb_Command_SelectedIndexChanged. For index
        /// 2, the count timer label, the combo text alternates between "Sc:" and ":"; assigning
        /// Text raises cmb_Command_TextChanged again before the label's click handler runs.
        /// </summary>
        private void tmr_Combo_Sel_Tick(object sender, System.EventArgs e)
        {
            tmr_Combo_Sel.Enabled = false;
            int i = (int)tmr_Combo_Sel.Tag;
            if (i == 2 ||i == lbl_Array.Length)
            {
                i = 2;
                if (cmb_Command.Text == "Sc:")
                {
                    cmb_Command.Text = ":";
                }
                else
                {
                    cmb_Command.Text = "Sc:";
                }
                
            }
            lbl_Other_Click(lbl_Array[i], e);
        }
        private void cmb_Port_MouseEnter(object sender, System.EventArgs e)
        {
            Guide_Message("Select COM port.");
            this.Cursor = Cursors.Hand;
        }
        private void cmb_Port_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            txt_Dummy.Focus();
        }
        /// <summary>
        /// The hint wording follows driver_type, so it says pulse only for "Pulse".
        /// </summary>
        private void cmb_Rate_MouseEnter(object sender, System.EventArgs e)
        {
            if (driver_type == "Pulse")
            {
                Guide_Message("Select count pulse min/max rate.");
            }
            else
            {
                Guide_Message("Select count timer min/max rate.");
            }
            this.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// While connected, sends the chosen rate with its percent and plus-minus signs removed.
        /// For example, "±5%" sends "SR:5" and "±0%" sends "SR:0".
        /// </summary>
        private void cmb_Rate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                string command = "SR:" + cmb_Rate.Text.Replace("%", "").Replace("±", "");
                Send_Command_Message(command);
            }
            txt_Dummy.Focus();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Count commands are checked against the other bound shown in lbl_Count_Timer, which must
        /// read as two numbers split by '/' once any 's' is removed, or float.Parse throws. The new
        /// minimum must not exceed the maximum, and vice versa.
        /// </summary>
        private void btn_Send_Click(object sender, System.EventArgs e)
        {
            float wait1, wait2;
            bool send_chk = true;
            txt_Dummy.Focus();
            if (Set_Command.IndexOf("Sc:", 0) >= 0 || Set_Command.IndexOf("SC:", 0) >= 0)
            {
                string msg1, msg2;
                if (Set_Command.IndexOf("Sc:", 0) >= 0)
                {
                    // For a label of "0.50/2.00s" and a combo text of "Sc:3", wait1 is 3 and wait2
                    // is 2, so the send is refused.
                    string[] tmp = this.lbl_Count_Timer.Text.Replace("s", "").Trim().Split('/');
                    wait2 = float.Parse(tmp[1]);
                    wait1 = float.Parse(cmb_Command.Text.Replace("Sc:", ""));
                }
                else
                {
                    string[] tmp = this.lbl_Count_Timer.Text.Replace("s", "").Trim().Split('/');
                    wait1 = float.Parse(tmp[0]);
                    wait2 = float.Parse(cmb_Command.Text.Replace("SC:", ""));
                }
                // Equal bounds are accepted.
                if (wait1 <= wait2)
                {
                    send_chk = true;
                }
                else
                {
                    if (Set_Command.IndexOf("Sc:", 0) >= 0)
                    {
                        msg1 = "The mimimum value must be less than or equal the maximum value.";
                        msg2 = lbl_CNT_T_Title.Text.Replace("/C", "") + " set error";
                    }
                    else
                    {
                        msg1 = "The maximum value must be greater than or equal the minimum value.";
                        msg2 = lbl_CNT_T_Title.Text.Replace("c/", "") + " set error";
                    }
                    MessageBox.Show(msg1, msg2, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    send_chk = false;                    
                }
            }
            else
            {
                send_chk = true;
            }
            if (send_chk)
            {
                // Every '.' is removed before sending, so a formatted value such as "Sc:1.50" goes
                // out as "Sc:150".
                Send_Command_Message(Set_Command.Replace(".", ""));
            }
        }
        private void btn_Send_MouseEnter(object sender, System.EventArgs e)
        {
            Guide_Message("Send the \"" + cmb_Command.Text + "\" message.");
            this.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// Clears the list box, and Buf_Clear is told whether the port is currently open.
        /// </summary>
        private void btn_Clear_Click(object sender, System.EventArgs e)
        {
            txt_Dummy.Focus();
            lst_Rcv_Msg.Items.Clear();
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                sr_Port.Buf_Clear(true);
            }
            else
            {
                sr_Port.Buf_Clear(false);
            }
        }
        private void btn_Clear_MouseEnter(object sender, System.EventArgs e)
        {
            Guide_Message("Clear the received message.");
            this.Cursor = Cursors.Hand;
        }
        /// <summary>
        /// Pumps messages with DoEvents for about 100 ms before sending "SL". During that wait,
        /// other handlers, including this one, can run.
        /// </summary>
        private void pic_Reset_Count_Click(object sender, System.EventArgs e)
        {
            System.DateTime endTime = System.DateTime.Now.AddMilliseconds(100);
            while (endTime > System.DateTime.Now)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            Send_Command_Message("SL");
            pic_Reset_Count.Tag = "Gray";
            pic_Reset_Count.Refresh();
        }
        /// <summary>
        /// The hint and hand cursor appear only while the picture's Tag is "Red".
        /// </summary>
        private void pic_Reset_Count_MouseEnter(object sender, System.EventArgs e)
        {
            if (pic_Reset_Count.Tag.ToString() == "Red")
            {
                Guide_Message("Click, Unlock for over 1 million times use.");
                this.Cursor = Cursors.Hand;
            }
        }
        /// <summary>
        /// Handles any setting label that has a Tag, using the sender rather than a fixed label.
        /// With lbl_System_Use (Tag "SP:") reading "On", the message is "SP:1".
        /// </summary>
        private void lbl_System_Use_Click(object sender, System.EventArgs e)
        {
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                Label lbl = (Label)sender;
                string tmp = lbl.Tag.ToString();
                for (int i = 0; i < lbl_Array.Length; i++)
                {
                    lbl_Array[i].BackColor = System.Drawing.Color.White;
                }
                // Clearing the text raises cmb_Command_TextChanged, which disables Send;
                // SelectedIndex -1 then drops the list selection.
                cmb_Command.Text = "";
                txt_Dummy.Focus();
                cmb_Command.SelectedIndex = -1;

                if (lbl.Text != "")
                {
                    // Clicking a setting label sends its set command with the opposite of the
                    // shown state: "AP:0" shows "On", so "On" sends 1 and anything else sends 0.
                    // An empty label sends nothing.
                    if (lbl.Text == "On")
                    {
                        tmp = tmp + "1";
                    }
                    else
                    {
                        tmp = tmp + "0";
                    }
                    Send_Command_Message(tmp);
                }
            }
        }
        /// <summary>
        /// Same flow as lbl_System_Use_Click but with the values reversed. On lbl_Ope_Lock (Tag
        /// "So:"), "Lock" sends "So:0" and any other non-empty text sends "So:1".
        /// </summary>
        private void lbl_Ope_Lock_Click(object sender, System.EventArgs e)
        {
            if (sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                Label lbl = (Label)sender;
                string tmp = lbl.Tag.ToString();
                for (int i = 0; i < lbl_Array.Length; i++)
                {
                    lbl_Array[i].BackColor = System.Drawing.Color.White;
                }
                cmb_Command.Text = "";
                txt_Dummy.Focus();
                cmb_Command.SelectedIndex = -1;
                if (lbl.Text != "")
                {
                    if (lbl.Text == "Lock")
                    {
                        tmp = tmp + "0";
                    }
                    else
                    {
                        tmp = tmp + "1";
                    }
                    Send_Command_Message(tmp);
                }
            }
        }
    }
}

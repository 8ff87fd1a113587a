using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinForm_Class_VELRANIX
{
    public partial class ComPortControl
    {
        #region Designer
        /// <summary>
        /// Creates every control of the NORMAL layout: the tool strip on the left and, in pnl_Base,
        /// the Connect and Data panels, the hidden colour samples and the dummy focus box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new ToolStrip();
            this.tsl_Data = new ToolStripLabel("Data");
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsl_Connect = new ToolStripLabel("Connect");
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel("");
            this.pnl_Base = new Panel();
            this.pnl_Connect = new Panel();
            this.pnl_Data = new Panel();
            this.gp_Color = new GroupBox();
            this.txt_Dummy = new TextBox();
            this.tmr_Panel_Slide = new Timer(this.components);
            this.tmr_Reset = new Timer(this.components);
            this.tmr_Response = new Timer(this.components);
            this.tmr_Torque = new Timer(this.components);
            this.tmr_Port_Check = new Timer(this.components);
            this.tmr_Combo_Sel = new Timer(this.components);
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = DockStyle.Left;
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip1.Size = new Size(68, 270);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsl_Data, this.toolStripSeparator1, this.tsl_Connect, this.toolStripSeparator2, this.toolStripLabel1});
            this.tsl_Data.Click += new EventHandler(this.tsl_Data_Click);
            this.tsl_Connect.Click += new EventHandler(this.tsl_Connect_Click);
            // 
            // pnl_Base
            // 
            this.pnl_Base.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnl_Base.Location = new Point(68, 0);
            this.pnl_Base.Size = new Size(572, 268);
            this.pnl_Base.Controls.Add(this.pnl_Connect);
            this.pnl_Base.Controls.Add(this.pnl_Data);
            this.pnl_Base.Controls.Add(this.gp_Color);
            this.pnl_Base.Controls.Add(this.txt_Dummy);
            this.pnl_Base.Resize += new EventHandler(this.pnl_Base_Resize);
            this.pnl_Connect.BorderStyle = BorderStyle.FixedSingle;
            this.pnl_Connect.Location = new Point(1, 1);
            this.pnl_Connect.Size = new Size(570, 266);
            this.pnl_Connect.MouseEnter += new EventHandler(this.pnl_Connect_MouseEnter);
            this.pnl_Data.BorderStyle = BorderStyle.FixedSingle;
            this.pnl_Data.Location = new Point(1, 1);
            this.pnl_Data.Size = new Size(570, 266);
            this.txt_Dummy.Location = new Point(1, 1);
            this.txt_Dummy.Size = new Size(10, 20);
            this.txt_Dummy.KeyPress += new KeyPressEventHandler(this.txt_Dummy_KeyPress);
            // 
            // pnl_Connect: port, received messages, command box and the driver's settings
            // 
            this.lbl_Connect_Header = New_Label(pnl_Connect, "lbl_Connect_Header", "", 5, 5, 60, 22);
            this.lbl_Connect_Header.Font = new Font(this.Font, FontStyle.Bold);
            this.channelNoALabel = New_Label(pnl_Connect, "channelNoALabel", "", 70, 5, 60, 22);
            this.lbl_Comm = New_Label(pnl_Connect, "lbl_Comm", "COM Port", 135, 5, 70, 22);
            this.cmb_Port = new ComboBox();
            this.cmb_Port.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_Port.Location = new Point(205, 4);
            this.cmb_Port.Size = new Size(80, 22);
            this.btn_Open = New_Button("btn_Open", "Connect", 290, 2);
            this.label1 = New_Label(pnl_Connect, "label1", "Received message", 5, 32, 150, 20);
            this.lst_Rcv_Msg = new ListBox();
            this.lst_Rcv_Msg.Location = new Point(5, 52);
            this.lst_Rcv_Msg.Size = new Size(250, 170);
            this.btn_Clear = New_Button("btn_Clear", "Clear", 5, 228);
            this.btn_Clear.BackColor = Color.SandyBrown;
            this.btn_Clear.Enabled = true;
            this.cmb_Command = new ComboBox();
            this.cmb_Command.Location = new Point(80, 230);
            this.cmb_Command.Size = new Size(100, 22);
            this.btn_Send = New_Button("btn_Send", "Send", 185, 228);
            this.pnl_Connect.Controls.AddRange(new Control[] { cmb_Port, lst_Rcv_Msg, cmb_Command });
            this.label6 = New_Label(pnl_Connect, "label6", "Count pulse rate(R)", 270, 32, 160, 20);
            this.lbl_S_Use_Title = New_Label(pnl_Connect, "lbl_S_Use_Title", "Use all function(P)", 270, 53, 160, 20);
            this.lbl_Count_Title = New_Label(pnl_Connect, "lbl_Count_Title", "Count(n)", 270, 74, 160, 20);
            this.lbl_CNT_T_Title = New_Label(pnl_Connect, "lbl_CNT_T_Title", "Count pulse(c/C)", 270, 95, 160, 20);
            this.lbl_Work_R_Title = New_Label(pnl_Connect, "lbl_Work_R_Title", "Work reset timer(t)", 270, 116, 160, 20);
            this.lbl_Rev_Title = New_Label(pnl_Connect, "lbl_Rev_Title", "Rev. count timer(r)", 270, 137, 160, 20);
            this.lbl_Sys_Set_Title = New_Label(pnl_Connect, "lbl_Sys_Set_Title", "System set(d)", 270, 158, 160, 20);
            this.lbl_OVR_SHRT_Title = New_Label(pnl_Connect, "lbl_OVR_SHRT_Title", "Over/Short time(U)", 270, 179, 160, 20);
            this.label7 = New_Label(pnl_Connect, "label7", "Operation lock(o)", 270, 200, 160, 20);
            this.label2 = New_Label(pnl_Connect, "label2", "Trq. up ignore time(G)", 270, 221, 160, 20);
            this.label3 = New_Label(pnl_Connect, "label3", "Count lock", 270, 242, 160, 20);
            this.cmb_Rate = new ComboBox();
            this.cmb_Rate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_Rate.Items.AddRange(new object[] { "±0%", "±5%", "±10%", "±15%", "±20%" });
            this.cmb_Rate.Location = new Point(435, 31);
            this.cmb_Rate.Size = new Size(100, 20);
            this.pnl_Connect.Controls.Add(this.cmb_Rate);
            this.lbl_System_Use = New_Label(pnl_Connect, "lbl_System_Use", "", 435, 53, 100, 20);
            this.lbl_Base_Count = New_Label(pnl_Connect, "lbl_Base_Count", "", 435, 74, 100, 20);
            this.lbl_Count_Timer = New_Label(pnl_Connect, "lbl_Count_Timer", "", 435, 95, 100, 20);
            this.lbl_Work_Reset = New_Label(pnl_Connect, "lbl_Work_Reset", "", 435, 116, 100, 20);
            this.lbl_REV_Timer = New_Label(pnl_Connect, "lbl_REV_Timer", "", 435, 137, 100, 20);
            this.lbl_System_Set = New_Label(pnl_Connect, "lbl_System_Set", "", 435, 158, 100, 20);
            this.lbl_Over_Short = New_Label(pnl_Connect, "lbl_Over_Short", "", 435, 179, 100, 20);
            this.lbl_Ope_Lock = New_Label(pnl_Connect, "lbl_Ope_Lock", "", 435, 200, 100, 20);
            this.lbl_Ignore_Time = New_Label(pnl_Connect, "lbl_Ignore_Time", "", 435, 221, 100, 20);
            foreach (Label lbl in new Label[] { lbl_System_Use, lbl_Base_Count, lbl_Count_Timer, lbl_Work_Reset,
                lbl_REV_Timer, lbl_System_Set, lbl_Over_Short, lbl_Ope_Lock, lbl_Ignore_Time })
            {
                lbl.BackColor = Color.White;
                lbl.BorderStyle = BorderStyle.FixedSingle;
                lbl.TextAlign = ContentAlignment.MiddleCenter;
                lbl.MouseEnter += new EventHandler(this.lbl_MouseEnter);
                lbl.MouseLeave += new EventHandler(this.lbl_MouseLeave);
            }
            this.lbl_System_Use.Click += new EventHandler(this.lbl_System_Use_Click);
            this.lbl_Ope_Lock.Click += new EventHandler(this.lbl_Ope_Lock_Click);
            foreach (Label lbl in new Label[] { lbl_Base_Count, lbl_Count_Timer, lbl_Work_Reset, lbl_REV_Timer,
                lbl_System_Set, lbl_Over_Short, lbl_Ignore_Time })
            {
                lbl.Click += new EventHandler(this.lbl_Other_Click);
            }
            this.pic_Reset_Count = New_Lamp(pnl_Connect, "pic_Reset_Count", 475, 242, 20);
            this.pic_Reset_Count.Click += new EventHandler(this.pic_Reset_Count_Click);
            this.pic_Reset_Count.MouseEnter += new EventHandler(this.pic_Reset_Count_MouseEnter);
            this.pic_Reset_Count.MouseLeave += new EventHandler(this.Obj_MouseLeave);
            this.btn_Open.Click += new EventHandler(this.btn_Open_Click);
            this.btn_Open.MouseEnter += new EventHandler(this.btn_Open_MouseEnter);
            this.btn_Send.Click += new EventHandler(this.btn_Send_Click);
            this.btn_Send.MouseEnter += new EventHandler(this.btn_Send_MouseEnter);
            this.btn_Clear.Click += new EventHandler(this.btn_Clear_Click);
            this.btn_Clear.MouseEnter += new EventHandler(this.btn_Clear_MouseEnter);
            this.cmb_Command.SelectedIndexChanged += new EventHandler(this.cmb_Command_SelectedIndexChanged);
            this.cmb_Command.TextChanged += new EventHandler(this.cmb_Command_TextChanged);
            this.cmb_Command.MouseEnter += new EventHandler(this.cmb_Command_MouseEnter);
            this.cmb_Port.SelectedIndexChanged += new EventHandler(this.cmb_Port_SelectedIndexChanged);
            this.cmb_Port.MouseEnter += new EventHandler(this.cmb_Port_MouseEnter);
            this.cmb_Rate.SelectedIndexChanged += new EventHandler(this.cmb_Rate_SelectedIndexChanged);
            this.cmb_Rate.MouseEnter += new EventHandler(this.cmb_Rate_MouseEnter);
            foreach (Control ctl in new Control[] { btn_Open, btn_Send, btn_Clear, cmb_Command, cmb_Port, cmb_Rate })
            {
                ctl.MouseLeave += new EventHandler(this.Obj_MouseLeave);
            }
            // 
            // pnl_Data: the five lamps with their captions, the result, count and time
            // 
            this.lbl_Data_Header = New_Label(pnl_Data, "lbl_Data_Header", "", 5, 5, 60, 22);
            this.lbl_Data_Header.Font = new Font(this.Font, FontStyle.Bold);
            this.channelNoBLabel = New_Label(pnl_Data, "channelNoBLabel", "", 70, 5, 60, 22);
            this.pic_Work = New_Lamp(pnl_Data, "pic_Work", 20, 30, 60);
            this.pic_Lever_Ope = New_Lamp(pnl_Data, "pic_Lever_Ope", 130, 30, 60);
            this.pic_Lever = New_Lamp(pnl_Data, "pic_Lever", 240, 30, 60);
            this.pic_Torque = New_Lamp(pnl_Data, "pic_Torque", 350, 30, 60);
            this.pic_Reset = New_Lamp(pnl_Data, "pic_Reset", 460, 30, 60);
            this.lbl_Work = New_Label(pnl_Data, "lbl_Work", "Work", 10, 95, 80, 18);
            this.lbl_Lever_Ope = New_Label(pnl_Data, "lbl_Lever_Ope", "Lever ope.", 120, 95, 80, 18);
            this.lbl_Lever = New_Label(pnl_Data, "lbl_Lever", "Lever", 230, 95, 80, 18);
            this.lbl_Torque = New_Label(pnl_Data, "lbl_Torque", "Torque", 340, 95, 80, 18);
            this.lbl_Reset = New_Label(pnl_Data, "lbl_Reset", "Reset", 450, 95, 80, 18);
            foreach (Label lbl in new Label[] { lbl_Work, lbl_Lever_Ope, lbl_Lever, lbl_Torque, lbl_Reset })
            {
                lbl.TextAlign = ContentAlignment.MiddleCenter;
            }
            this.lbl_Result = New_Label(pnl_Data, "lbl_Result", "", 20, 125, 200, 110);
            this.lbl_Result.BackColor = Color.White;
            this.lbl_Result.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_Result.Font = new Font(this.Font.FontFamily, 36F, FontStyle.Bold);
            this.lbl_Result.ForeColor = Color.White;
            this.lbl_Result.TextAlign = ContentAlignment.MiddleCenter;
            this.lbl_Count = New_Label(pnl_Data, "lbl_Count", "0", 240, 125, 110, 50);
            this.label4 = New_Label(pnl_Data, "label4", "/", 350, 125, 20, 50);
            this.lbl_Base_No = New_Label(pnl_Data, "lbl_Base_No", "0", 370, 125, 110, 50);
            this.lbl_Time = New_Label(pnl_Data, "lbl_Time", "0", 240, 185, 240, 50);
            this.lbl_Time_Unit = New_Label(pnl_Data, "lbl_Time_Unit", "pulse", 485, 200, 60, 30);
            foreach (Label lbl in new Label[] { lbl_Count, label4, lbl_Base_No, lbl_Time })
            {
                lbl.Font = new Font(this.Font.FontFamily, 24F, FontStyle.Bold);
                lbl.TextAlign = ContentAlignment.MiddleRight;
            }
            // 
            // gp_Color: hidden samples whose BackColor pic_LED_Paint reads
            // 
            this.gp_Color.Visible = false;
            this.pic_Red = New_Sample("pic_Red", Color.Red);
            this.pic_Pink = New_Sample("pic_Pink", Color.Pink);
            this.pic_Yellow = New_Sample("pic_Yellow", Color.Yellow);
            this.pic_Gold = New_Sample("pic_Gold", Color.Gold);
            this.pic_LemonChiffon = New_Sample("pic_LemonChiffon", Color.LemonChiffon);
            this.pic_Green_Yellow = New_Sample("pic_Green_Yellow", Color.GreenYellow);
            this.pic_Dark_Green = New_Sample("pic_Dark_Green", Color.DarkGreen);
            this.pic_PowderBlue = New_Sample("pic_PowderBlue", Color.PowderBlue);
            this.pic_SteelBlue = New_Sample("pic_SteelBlue", Color.SteelBlue);
            this.pic_Gainsboro = New_Sample("pic_Gainsboro", Color.Gainsboro);
            this.pic_DarkGray = New_Sample("pic_DarkGray", Color.DarkGray);
            this.pictureBox7 = New_Sample("pictureBox7", Color.Empty);
            this.pictureBox8 = New_Sample("pictureBox8", Color.Empty);
            this.pictureBox9 = New_Sample("pictureBox9", Color.Empty);
            // 
            // Timers
            // 
            this.tmr_Panel_Slide.Interval = 10;
            this.tmr_Panel_Slide.Tick += new EventHandler(this.tmr_Panel_Slide_Tick);
            this.tmr_Reset.Interval = 500;
            this.tmr_Reset.Tick += new EventHandler(this.tmr_Reset_Tick);
            this.tmr_Torque.Interval = 500;
            this.tmr_Torque.Tick += new EventHandler(this.tmr_Reset_Tick);
            this.tmr_Response.Interval = Connect_Check_Time;
            this.tmr_Response.Tick += new EventHandler(this.tmr_Response_Tick);
            this.tmr_Port_Check.Interval = 1000;
            this.tmr_Port_Check.Tick += new EventHandler(this.tmr_Port_Check_Tick);
            this.tmr_Combo_Sel.Interval = 100;
            this.tmr_Combo_Sel.Tick += new EventHandler(this.tmr_Combo_Sel_Tick);
            // 
            // ComPortControl
            // 
            this.Controls.Add(this.pnl_Base);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ComPortControl";
            this.Size = new Size(640, 270);
            this.Load += new EventHandler(this.ComPortControl_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layout for the models other than NORMAL: the same controls, with the larger lamps that
        /// DEMO draws (pic_LED_Paint uses the wider cross for it).
        /// </summary>
        private void InitializeLayout()
        {
            InitializeComponent();
            if (model_ver == Model_VER.DEMO)
            {
                foreach (PictureBox pic in new PictureBox[] { pic_Work, pic_Lever_Ope, pic_Lever, pic_Torque, pic_Reset })
                {
                    pic.Size = new Size(80, 80);
                }
                foreach (Label lbl in new Label[] { lbl_Work, lbl_Lever_Ope, lbl_Lever, lbl_Torque, lbl_Reset })
                {
                    lbl.Top = 112;
                }
                this.lbl_Result.Top = 132;
            }
        }

        private Label New_Label(Control parent, string name, string text, int x, int y, int w, int h)
        {
            Label lbl = new Label();
            lbl.Name = name;
            lbl.Text = text;
            lbl.Location = new Point(x, y);
            lbl.Size = new Size(w, h);
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            parent.Controls.Add(lbl);
            return lbl;
        }

        private Button New_Button(string name, string text, int x, int y)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.Text = text;
            btn.Location = new Point(x, y);
            btn.Size = new Size(70, 26);
            btn.BackColor = Color.PeachPuff;
            btn.Enabled = false;
            btn.UseVisualStyleBackColor = false;
            pnl_Connect.Controls.Add(btn);
            return btn;
        }

        private PictureBox New_Lamp(Control parent, string name, int x, int y, int size)
        {
            PictureBox pic = new PictureBox();
            pic.Name = name;
            pic.Location = new Point(x, y);
            pic.Size = new Size(size, size);
            pic.Tag = "Gray";
            pic.Paint += new PaintEventHandler(this.pic_LED_Paint);
            parent.Controls.Add(pic);
            return pic;
        }

        private PictureBox New_Sample(string name, Color color)
        {
            PictureBox pic = new PictureBox();
            pic.Name = name;
            pic.BackColor = color;
            pic.Size = new Size(10, 10);
            gp_Color.Controls.Add(pic);
            return pic;
        }
        #endregion
    }
}

/*
 * Edits four channels of counter settings in a grid and sends them to a device over a serial port.
 * Load builds an 11-row table with a setting column and a result column per channel, then fills it
 * from the setting file or from defaults. Edits are checked in dGV_Set_CellEndEdit, and files are
 * written as one "term=value" block per channel. Set turns a channel into a command list, opens
 * the selected COM port and sends one command at a time. Each reply is queued to the UI thread,
 * where OK_Response sends the next command or NG_Response ends the exchange and closes the port.
 */
namespace Counter_VELRANIX_Ch4 {
    using Serial_Port;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Modal setting editor owned by a Form_Main, whose Setting_File, Setting_Driver_Type,
    /// Save_Managefile and COM_Abort_Process it reads and calls; the grid rows follow Term_Data
    /// order and every row switch below depends on that order.
    /// </summary>
    public class Form_Set_Special : Form {
        // Colors
        private static Color White = Color.White;
        private static Color Black = Color.Black;
        private static Color Red = Color.Red;
        private static Color Light_Red = Color.FromArgb(255, 224, 192);
        private static Color Light_Yellow = Color.FromArgb(255, 255, 192);
        private static Color Light_Green = Color.FromArgb(224, 255, 224);
        private static Color Light_Blue = Color.FromArgb(224, 255, 255);
        private static Color Light_Violet = Color.FromArgb(192, 192, 255);
        private static Color Light_Gray = Color.Gainsboro;
        private static Color Dark_Gray = Color.Gray;
        private static Color Select_BC = Light_Red;
        private static Color Title_BC = Light_Blue;
        /// <summary>
        /// Select_Back_Color colours the selected cell and Title_Back_Color colours the No and Term
        /// columns and the headers (see Grid_Display); Light_Green is the background of every
        /// result column.
        /// </summary>
        private static Color Select_Back_Color = Light_Red;
        private static Color Title_Back_Color = Light_Blue;
        private static Color UT_5 = Color.Silver;
        private static Color UT_10 = Color.FromArgb(224, 224, 224);
        private static Color UT_10_Over = Color.White;
        private static Color Color_Invalid = Color.PeachPuff;
        private static Color Color_Effect = Color.Crimson;
        private static Color Color_NonSel = Color.Pink;

        /// <summary>
        /// Texts written into a result cell when an exchange fails: no open port, no reply within
        /// the timeout or a wrong reply, and a device type that differs from Setting_Driver_Type.
        /// </summary>
        private const string Non_Connect = "X";
        private const string NG_Msg = "NG";
        private const string Type_Err = "Type Err.";

        /// <summary>
        /// Setting terms, used both as the grid's Term column and as the keys in setting files;
        /// each ends in a three-character tag such as "(R)", which dGV_Set_CellMouseEnter strips
        /// for the status text.
        /// </summary>
        private const string term_Cnt_Pls_Rate = "Count pulse rate(R)";
        private const string term_All_Func = "Use all function(P)";
        private const string term_Count = "Count(n)";
        private const string term_Cnt_Pls_Min = "Count pulse min(c)";
        private const string term_Cnt_Pls_Max = "Count pulse max(C)";
        private const string term_WRK_Rst_Tmr = "Work reset timer(t)";
        private const string term_Rev_Cnt_Tmr = "Rev. count timer(r)";
        private const string term_System_Set = "System set(d)";
        private const string term_Ovr_Shrt = "Over/Short time(U)";
        private const string term_Ope_Lock = "Operation lock(o)";
        private const string term_Trq_Ign = "Trq. up ignore time(G)";

        /// <summary>
        /// Chooses the send pattern: Driver sends the single column chosen by a header click,
        /// IO_Interface sends every channel in turn, each prefixed with an "Sa" channel command.
        /// </summary>
        private enum CONNECTION {
            Driver,
            IO_Interface
        } 
        /// <summary>
        /// Taken from Owner in the Load handler; the form must be shown with a Form_Main owner or
        /// the first frm_Main access in Load fails.
        /// </summary>
        private Form_Main frm_Main;
        /// <summary>
        /// Set by a successful Open and by Save As; when true, closing the form calls
        /// frm_Main.Save_Managefile.
        /// </summary>
        private bool save_flag;
        private CONNECTION Equipment;
        /// <summary>
        /// Encoding used by Save_File; starts as UTF-8 and is replaced by the encoding detected for
        /// the last file read, so a loaded file is written back in its own encoding.
        /// </summary>
        private Encoding enc = Encoding.GetEncoding("UTF-8");
        private string Model = "";
        // 監視用データセット
        private DataSet Disp_Ds;
        private DataTable Set_Dt;
        /// <summary>
        /// Commands for one channel, rebuilt by MakeUp_SendCommand; OK_Response and Send_Timer
        /// index it with send_p.
        /// </summary>
        private ArrayList Set_Command;

        // 選択セルの記録用
        private int Sel_Row, Sel_Col, Select_Col = 0;
        private string Proc_Kind;
        /// <summary>
        /// Row order of the grid: index 0 is rate, 1 all functions, 2 count, 3 and 4 pulse min and
        /// max, 5 and 6 timers, 7 system set, 8 over/short, 9 lock, 10 ignore time.
        /// </summary>
        private string[] Term_Data = new string[] { term_Cnt_Pls_Rate, term_All_Func, term_Count, 
            term_Cnt_Pls_Min, term_Cnt_Pls_Max, term_WRK_Rst_Tmr, term_Rev_Cnt_Tmr, term_System_Set, 
            term_Ovr_Shrt, term_Ope_Lock, term_Trq_Ign };
        /// <summary>
        /// Starts as eleven null entries and is replaced by Default_Pulse only when Load finds no
        /// setting file; mnu_Open_Click copies it into column 2 after a read that leaves that
        /// column's last row empty.
        /// </summary>
        private string[] Default_Value = new string[11];
        /// <summary>
        /// One default per row in Term_Data order, already in the text forms that
        /// dGV_Set_CellEndEdit would produce, for example "1.0 s" for the work reset timer.
        /// </summary>
        private string[] Default_Pulse = new string[] { "0", "On", "5", "60", "120", "1.0 s", "0.4 s", "03", "3", "UnLock", "0.0 s" };
        
        // IO管理用
        // 追加・削除のジャンル定義
        private IO_PORTS[] IO_Manage;

        // COM-Port削除用
        private ArrayList Del_Port = new ArrayList();
        /// <summary>
        /// A struct held in an array, so its fields are changed through IO_Manage[n] in place;
        /// copying an entry into a local and changing that would leave the array untouched.
        /// </summary>
        private struct IO_PORTS {
            public bool finish_flag;                // 送受信の完了フラグ
            public Serial sr_port;                  // シリアルポートオブジェクト
            public string Port_Name;                // COM ポート
            public int send_p;                      // 送信データの位置
            public int col;                         // 設定列
            public string send_msg;                 // 送信データ
            public ArrayList rcv_msg;               // 受信データ
            /// <summary>
            /// Reply timeout of 5000 ms; its Tag holds the IO_Manage index that chk_timer_Tick
            /// reads back.
            /// </summary>
            public System.Windows.Forms.Timer chk_timer;                // 応答待ちタイマー
            /// <summary>
            /// While true, replies are not queued as answers; only an "AG" reply is acted on, and
            /// it restarts the command list through Send_Timer.
            /// </summary>
            public bool Ignore_Flag;                // 受信データの処理要否
        }
        // 「シリアルポート  テスト用 メッセージ表示」デリゲート
        private delegate void Message_String(String msg);
        /// <summary>
        /// Per grid column: data column name, header text, width and alignment; all four are sized
        /// 2 * channels + 2 in Load.
        /// </summary>
        private string[] Set_Term;
        private string[] Set_Name;
        private int[] Set_Width;
        private DataGridViewContentAlignment[] Set_Position;


        /// <summary>
        /// シリアルポートからデータを受信した場合に呼び出されます
        /// </summary>
        /// <param name="data">シリアルポートから受信したデータ</param>
        private delegate void Message_String_Delegate(String data);

        /// <summary>
        /// シリアルポートのアボートを通知した場合に呼び出されます
        /// </summary>
        /// <param name="portname">アボートしたポート名</param>
        private delegate void Port_Abort_Delegate(string portname);

        /// <summary>
        /// Received OK Response
        /// </summary>
        private delegate void Rcv_OK_Delegate(int n);

        /// <summary>
        /// Received Ng Response
        /// </summary>
        private struct RES_INFO {
            /// <summary>
            /// no is the IO_Manage index; msg is the text written into that port's current result
            /// cell.
            /// </summary>
            public int no;
            public string msg;
        }
        private delegate void Rcv_NG_Delegate(RES_INFO res_info);

        /// <summary>
        /// Send Process Delegate
        /// </summary>
        /// <param name="id"></param>
        private delegate void Send_Delegate(int id);
        private StatusStrip statusStrip1;
        private Panel panel1;
        private GroupBox groupBox1;
        private ListBox lst_COM_Port;
        private Label lbl_Base_List;
        private Button btn_Set;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnu_File;
        private ToolStripMenuItem mnu_Open;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnu_SaveAs;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnu_Exit;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private DataGridView dGV_Set;
        private Timer tmr_Cur_Release;
        private Label label3;
        private ToolStripStatusLabel stb_Guide_Msg;
        private ToolStripMenuItem mnu_Save;
        private ToolStripSeparator toolStripSeparator3;
        private TextBox txt_Dummy;
        public Label lbl_File;
        private Timer tmr_Port_Check;
        private Label label1;
        private Label label2;
        private ToolStripStatusLabel stb_Version;
        private ToolStripStatusLabel stb_Company;
        private Label lbl_Caution;
        private ContextMenuStrip mnu_Popup;
        private ToolStripMenuItem popmnu_Clear;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Any equipment text other than "Driver" selects IO_Interface.
        /// </summary>
        public Form_Set_Special(string model, string equipment) {
            InitializeComponent();

            // Input each parameter
            Model = model;
            if (equipment == "Driver") {
                this.Equipment = CONNECTION.Driver;
            } else {
                this.Equipment = CONNECTION.IO_Interface;
            }
        }
        /// <summary>
        /// フォームロード時
        /// </summary>
        private void Form_Set_Special_Load(object sender, EventArgs e) {
            // Set Form_Base constant
            MinimumSize = Size;
            // Setting MaximumSize equal to MinimumSize, both the designed size, keeps the window
            // from being resized.
            MaximumSize = Size;

            // 親メニューの情報設定
            this.frm_Main = (Form_Main)this.Owner;
            // This title is replaced below by the title for the selected equipment.
            this.Text = string.Format("Environment Setting {0:0}", Model);
            // Centres the form on the owner; a negative position is then clamped to 0 so the
            // window stays on screen.
            this.Left = frm_Main.Left + (frm_Main.Width - this.Width) / 2;
            this.Top = frm_Main.Top + (frm_Main.Height - this.Height) / 2;
            if (Left < 0) Left = 0;
            if (Top < 0) Top = 0;
            stb_Guide_Msg.Text = "";

            // Version information
            Version ver = new Version(Application.ProductVersion);
            stb_Version.Text = "Ver " + ver.Major + "." + ver.Minor + ver.Revision;

            // Title and group caption depend only on the equipment mode chosen in the constructor.
            switch (this.Equipment) {
                case CONNECTION.Driver:
                    this.Text = string.Format("Environment Setting    (Driver)");
                    this.groupBox1.Text = "Setting channel list for Driver";
                    break;
                case CONNECTION.IO_Interface:
                    this.Text = string.Format("Environment Setting    (I/O Interface)");
                    this.groupBox1.Text = "Setting channel list for I/O Interface";
                    break;
            }


            // Four channels give 10 columns: No, Term, then Ch_1, Res_1 through Ch_4, Res_4.
            int nc = 4;
            // 画面タイトル
            Set_Term = new string[(nc * 2) + 2];
            Set_Name = new string[(nc * 2) + 2];
            Set_Width = new int[(nc * 2) + 2];
            Set_Position = new DataGridViewContentAlignment[(nc * 2) + 2];
            Set_Term[0] = "No";
            Set_Term[1] = "Term";
            // Even c makes a channel column and odd c its result column; n = c / 2 + 1, so c = 5
            // gives n = 3 and "Res_3" at index 7.
            for (int c = 0; c < (nc * 2); c++) {
                int n = (c / 2) + 1;
                if ((c % 2) == 0) {
                    Set_Term[c + 2] = "Ch_" + string.Format("{0:0}", n);
                } else {
                    Set_Term[c + 2] = "Res_" + string.Format("{0:0}", n);
                }
            }
            Set_Name[0] = "No";
            Set_Name[1] = "Setting Term";
            for (int c = 0; c < (nc * 2); c++) {
                if ((c % 2) == 0) {
                    // Headers show "Ch 1" to "Ch 4" for settings and "Result" for every result
                    // column; Read_File relies on the number after the space in "Ch n".
                    Set_Name[c + 2] = Set_Term[c + 2].Replace("_", " ");
                } else {
                    Set_Name[c + 2] = "Result";
                }
            }

            Set_Width[0] = 40;
            Set_Width[1] = 160;
            for (int c = 0; c < (nc * 2); c++) {
                Set_Width[c + 2] = 70;
            }

            Set_Position[0] = DataGridViewContentAlignment.MiddleRight;
            Set_Position[1] = DataGridViewContentAlignment.MiddleLeft;
            for (int c = 0; c < (nc * 2); c++) {
                Set_Position[c + 2] = DataGridViewContentAlignment.MiddleRight;
            }

            // Column names in the table equal Set_Term so the bound grid columns can be renamed to
            // match in Grid_Display.
            Set_Dt = new DataTable();
            Set_Dt.TableName = "Setting_List";
            // テーブルに列を追加
            for (int d = 0; d < Set_Term.Length; d++) {
                Set_Dt.Columns.Add(Set_Term[d]);
            }

            Disp_Ds = new DataSet();
            Disp_Ds.Tables.Add(Set_Dt);

            // One row per term, numbered from 1; channel and result cells start as empty strings,
            // the value every check in this form treats as unset.
            for (int c = 0; c < Term_Data.Length; c++) {
                DataRow dRow;
                dRow = Set_Dt.NewRow();
                dRow[Set_Term[0]] = string.Format("{0:0}", c + 1);
                dRow[Set_Term[1]] = Term_Data[c];
                for (int d = 2; d < Set_Term.Length; d++) {
                    dRow[d] = "";
                }
                // テーブルに行を追加
                Set_Dt.Rows.Add(dRow);
            }

            // データグリッドビューを初期化
            dGV_Set.DataSource = Disp_Ds;
            dGV_Set.DataMember = Set_Dt.TableName;

            // Grid_Display returns the summed visible column width, which sizes the grid just wide
            // enough for its columns.
            int w = Grid_Display(dGV_Set, Set_Width, Set_Position, Set_Term, Set_Name);

            // Freezing the Term column keeps No and Term in view when the grid scrolls sideways.
            dGV_Set.Columns[1].Frozen = true;
            dGV_Set.Width = w + 2;

            // Even columns from 2 are setting cells and odd columns their result cells; rows 0, 7
            // and 8 get drop-down lists in setting columns whose items match what
            // dGV_Set_CellEndEdit accepts for those rows.
            for (int col = 2; col < (nc * 2) + 2; col++) {
                for (int row = 0; row < dGV_Set.Rows.Count; row++) {
                    switch (row) {
                        case 0: // Count Pulse Rate
                            if ((col % 2) == 0) {
                                DataGridViewComboBoxCell comboCell;
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DisplayStyleForCurrentCellOnly = true;
                                comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                                comboCell.FlatStyle = FlatStyle.Standard;
                                comboCell.ValueMember = string.Format("Rate_{0:0}", col - 1);
                                comboCell.Items.Add("0");
                                comboCell.Items.Add("5");
                                comboCell.Items.Add("10");
                                comboCell.Items.Add("15");
                                comboCell.Items.Add("20");
                                dGV_Set[col, row] = comboCell;
                            } else {
                                dGV_Set[col, row].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                            break;
                        // Rows 1 and 9 are not typed into; dGV_Set_CellMouseClick cycles their
                        // values on each click.
                        case 1: // Use All Functions
                        case 9: // Operation lock
                            dGV_Set[col, row].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            break;
                        // The items 02 to 33 are the values row 7 validation allows: a tens digit
                        // below 4 and a units digit of 2 or 3.
                        case 7: // Noise count
                            if ((col % 2) == 0) {
                                DataGridViewComboBoxCell comboCell;
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DisplayStyleForCurrentCellOnly = true;
                                comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                                comboCell.FlatStyle = FlatStyle.Standard;
                                comboCell.ValueMember = string.Format("Set_{0:0}", col - 1);
                                comboCell.Items.Add("02");
                                comboCell.Items.Add("03");
                                comboCell.Items.Add("12");
                                comboCell.Items.Add("13");
                                comboCell.Items.Add("22");
                                comboCell.Items.Add("23");
                                comboCell.Items.Add("32");
                                comboCell.Items.Add("33");
                                dGV_Set[col, row] = comboCell;
                            }
                            dGV_Set[col, row].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            break;
                        case 8: // Over/Short time
                            if ((col % 2) == 0) {
                                DataGridViewComboBoxCell comboCell;
                                comboCell = new DataGridViewComboBoxCell();
                                comboCell.DisplayStyleForCurrentCellOnly = true;
                                comboCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                                comboCell.FlatStyle = FlatStyle.Standard;
                                comboCell.ValueMember = string.Format("Time_{0:0}", col - 1);
                                comboCell.Items.Add("0");
                                comboCell.Items.Add("1");
                                comboCell.Items.Add("2");
                                comboCell.Items.Add("3");
                                dGV_Set[col, row] = comboCell;
                            }
                            dGV_Set[col, row].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            break;
                        // For other rows only the result columns are centred; typed setting values
                        // keep the right alignment from Set_Position.
                        default:
                            if ((col % 2) != 0) {
                                dGV_Set[col, row].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            }
                            break;
                    }
                }
            }

            for (int c = 0; c < dGV_Set.Rows.Count; c++) {
                dGV_Set.Rows[c].Height = 25;
            }
            // Besides colouring, Clear_BackColor empties the result columns and sets the Set
            // button state for the current mode.
            Clear_BackColor();

            lbl_Base_List.Text = "Port List";
            // COM port
            tmr_Port_Check_Tick(tmr_Port_Check, e);

            // A remembered setting file that no longer exists is forgotten, so the defaults below
            // are used instead.
            if (frm_Main.Setting_File != "") {
                System.IO.FileInfo fi_file = new System.IO.FileInfo(frm_Main.Setting_File);
                if (fi_file.Exists) {
                    Read_File(frm_Main.Setting_File);
                } else {
                    frm_Main.Setting_File = "";
                }
            }
            lbl_File.Text = frm_Main.Setting_File;
            // With no file, only the first channel column gets the defaults; the other channels
            // stay empty.
            if (frm_Main.Setting_File == "") {
                Default_Value = this.Default_Pulse;
                for (int c = 0; c < Default_Value.Length; c++) {
                    dGV_Set[2, c].Value = Default_Value[c];
                }
            }
            this.tmr_Port_Check.Enabled = true;
            // Focus goes to the hidden text box, which swallows keys, so no grid cell starts in
            // edit mode.
            txt_Dummy.Select();
            Cur_Cell_Release(dGV_Set);
            // Loading values at start-up does not count as a change that must be saved on close.
            save_flag = false;
        }
        /// <summary>
        /// フォーム表示完了時
        /// </summary>
        private void Form_Set_Special_Shown(object sender, EventArgs e) {
            // Save As becomes available only once a setting file has been loaded or chosen.
            if (frm_Main.Setting_File != "") {
                Cur_Cell_Release(dGV_Set);
                mnu_SaveAs.Enabled = true;
            }
        }
        /// <summary>
        /// フォームClose時
        /// </summary>
        private void Form_Set_Special_FormClosing(object sender, FormClosingEventArgs e) {
            // Stops every reply timer and closes any open port, so no timer or reply handler runs
            // after the form has gone.
            if (IO_Manage != null) {
                for (int c = 0; c < IO_Manage.Length; c++) {
                    IO_Manage[c].chk_timer.Enabled = false;
                    if (IO_Manage[c].sr_port.Status == Serial.STATUS.Open) {
                        IO_Manage[c].sr_port.Close_Proc();
                    }
                }
            }
            // save_flag is set only by Open and Save As, so the owner's management file is written
            // only after one of them.
            if (save_flag) {
                frm_Main.Save_Managefile();
            }
        }
        private void txt_Dummy_KeyPress(object sender, KeyPressEventArgs e) {
            // Marks every key as handled, so the focus holder never shows typed text.
            e.Handled = true;
        }
        /// <summary>
        /// 設定ファイル読込み開始(パルス or タイマ)
        /// </summary>
        private void mnu_Open_Click(object sender, EventArgs e) {
            // The dialog starts in the folder of the current file and offers that file's name.
            openFileDialog1.Title = "Model File";
            openFileDialog1.Filter = "Text File(*.txt)|*.txt";
            if (this.lbl_File.Text != "") {
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(this.lbl_File.Text);
                openFileDialog1.FileName = Path.GetFileName(this.lbl_File.Text);
            } else {
                openFileDialog1.FileName = "";
            }
            DialogResult ret = openFileDialog1.ShowDialog();
            if (ret == DialogResult.OK) {
                // The new path is adopted before reading, so Save afterwards overwrites the file
                // just chosen.
                frm_Main.Setting_File = openFileDialog1.FileName;
                save_flag = true;
                Select_Col = 0;
                lbl_File.Text = frm_Main.Setting_File;
                Clear_BackColor();
                // Clears every channel and result cell, so values from the previous file cannot
                // remain where the new file has no block.
                for (int r = 0; r < dGV_Set.Rows.Count; r++) {
                    for (int c = 2; c < dGV_Set.Columns.Count; c++) {
                        dGV_Set[c, r].Value = "";
                    }
                }
                Cur_Cell_Release(dGV_Set);
                Read_File(frm_Main.Setting_File);
                // When the new file leaves the first channel's last row empty, column 2 is
                // refilled from Default_Value.
                if (dGV_Set[2, dGV_Set.Rows.Count - 1].Value.ToString() == "") {
                    for (int c = 0; c < Default_Value.Length; c++) {
                        dGV_Set[2, c].Value = Default_Value[c];
                    }
                }
                Cur_Cell_Release(dGV_Set);
                mnu_SaveAs.Enabled = true;
            }
        }
        /// <summary>
        /// 設定ファイル書込み（上書き保存）
        /// </summary>
        private void mnu_Save_Click(object sender, EventArgs e) {
            // Ending the current cell first commits any edit in progress before the grid values
            // are written.
            Cur_Cell_Release(dGV_Set);
            Save_File(frm_Main.Setting_File);
        }
        /// <summary>
        /// 設定ファイル書込み（ファイルを指定して保存）
        /// </summary>
        private void mnu_SaveAs_Click(object sender, EventArgs e) {
            saveFileDialog1.Filter = "Text File(*.txt)|*.txt";
            if (frm_Main.Setting_File != "") {
                // Offers the current file's name, or a model name based on Setting_Driver_Type
                // when no file is set.
                saveFileDialog1.FileName = Path.GetFileName(frm_Main.Setting_File).Replace("\\", "");
            } else {
                if (frm_Main.Setting_Driver_Type == "Pulse") {
                    saveFileDialog1.FileName = "Pulse_Model_1.txt";
                } else {
                    saveFileDialog1.FileName = "Timer_Model_1.txt";
                }
            }
            DialogResult ret = saveFileDialog1.ShowDialog();
            if (ret == DialogResult.OK) {
                save_flag = true;
                // The path, label and Save item change only when the write succeeds.
                if (Save_File(saveFileDialog1.FileName)) {
                    frm_Main.Setting_File = saveFileDialog1.FileName;
                    lbl_File.Text = frm_Main.Setting_File;
                    mnu_Save.Enabled = true;
                }
            }
        }
        /// <summary>
        /// 設定ファイル読込み
        /// </summary>
        private void Read_File(string file) {
            // Reading effective restriction values of CH
            enc = JCode_Detect.JCode.GetCode(file);
            // The detected encoding is kept in enc, so a later save uses the same encoding.
            StreamReader sr = new StreamReader(file, enc);
            // Removing CR lets files with CRLF and LF line ends split into the same lines.
            string fileData = sr.ReadToEnd().Replace("\r", "");
            string[] lines = fileData.Split('\n');
            sr.Close();
            string[] fields;
            // タイトル行　項目行部読み飛ばして、データ行を読み込む
            int column = 0;
            // Any exception, such as a bad channel number or a line without "=", ends the read
            // silently, keeping the rows read so far; Save is then left as it was.
            try {
                foreach (string str in lines) {
                    if (str != "") {
                        // A line containing "//" starts a channel block; the third space-separated
                        // word is the channel, so "// Ch 2 Setting Information" gives fields[2] =
                        // "2" and column (2 - 1) * 2 + 2 = 4.
                        if (str.IndexOf("//", 0) >= 0) {
                            fields = str.Split(' ');

                            // 設定値記入位置の確認と、画面上の古い設定値のクリア
                            column = (int.Parse(fields[2]) - 1) * 2 + 2;
                            // The block's setting and result cells are cleared first, so terms
                            // missing from the file end up empty.
                            for (int c = 0; c < dGV_Set.Rows.Count; c++) {
                                dGV_Set[column, c].Value = "";
                                dGV_Set[column + 1, c].Value = "";
                            }
                        } else {
                            // Other lines are "term=value"; the term is matched without regard to
                            // case, and the first matching row takes the value.
                            fields = str.Split('=');
                            for (int c = 0; c < dGV_Set.Rows.Count; c++) {
                                if (Term_Data[c].ToUpper() == fields[0].ToUpper()) {
                                    switch (Term_Data[c]) {
                                        // These terms are copied as written, even when empty.
                                        case term_Cnt_Pls_Rate:
                                        case term_All_Func:
                                        case term_Count:
                                        case term_System_Set:
                                        case term_Ope_Lock:
                                            Set_Dt.Rows[c][column] = fields[1];
                                            break;
                                        case term_Cnt_Pls_Min:
                                        case term_Cnt_Pls_Max:
                                            if (fields[1] != "") {
                                                Set_Dt.Rows[c][column] = fields[1];
                                            }
                                            break;
                                        // Timer values are stored bare in the file, and the " s"
                                        // suffix that the grid shows is added back here, so "1.0"
                                        // becomes "1.0 s".
                                        case term_WRK_Rst_Tmr:
                                        case term_Rev_Cnt_Tmr:
                                            if (fields[1] != "") {
                                                Set_Dt.Rows[c][column] = fields[1] + " s";
                                            }
                                            break;
                                        case term_Ovr_Shrt:
                                            if (fields[1] != "") {
                                                // Parsing then formatting drops leading zeros, so
                                                // "03" is shown as "3".
                                                Set_Dt.Rows[c][column] = string.Format("{0:0}", int.Parse(fields[1]));
                                            }
                                            break;
                                        case term_Trq_Ign:
                                            if (fields[1] != "") {
                                                Set_Dt.Rows[c][column] = fields[1] + " s";
                                            }
                                            break;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Save is enabled only when the whole file was read without an exception.
                mnu_Save.Enabled = true;
            } catch {
            }
        }
        /// <summary>
        /// 設定ファイル保存
        /// </summary>
        private bool Save_File(string filename) {
            bool RetCode;
            // save in order of rows in Set_Dt.TableName
            try {
                // The file is overwritten in enc, the encoding of the last file read, or UTF-8
                // before any read.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, enc);
                // One block per channel column 2, 4, 6, 8, headed by the channel header text,
                // which Read_File parses back into the same column.
                for (int col = 2; col < dGV_Set.Columns.Count; col+= 2) {
                    sw.WriteLine("// " + dGV_Set.Columns[col].HeaderText + " Setting Information");
                    for (int r = 0; r < dGV_Set.Rows.Count; r++) {
                        string str = dGV_Set[col, r].Value.ToString();
                        // Units are stripped before writing, so "1.0 s" becomes "1.0", and
                        // Read_File adds " s" back; empty cells are written as "term=".
                        str = str.Replace("ms", "").Replace("s", "").Trim();
                        sw.WriteLine(Term_Data[r] + "=" + str);
                    }
                }
                sw.Close();
                RetCode = true;
            }
            catch {
                // Every exception during the write is reported as the file being in use, and the
                // method returns false.
                string msg = "Can not be saved in the specified file because it is in use.";
                string title = "File save";
                MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                RetCode = false;
            }
            return RetCode;
        }
        /// <summary>
        /// Form_Set_Special Close 処理
        /// </summary>
        private void mnu_Exit_Click(object sender, EventArgs e) {
            this.Close();
        }
        private void panel1_Click(object sender, EventArgs e) {
            // Clicking the background clears the port selection, the current cell and the column
            // colours, and empties the results.
            this.lst_COM_Port.SelectedIndex = -1;
            Cur_Cell_Release(dGV_Set);
            Clear_BackColor();
        }
        private void popmnu_Clear_Click(object sender, EventArgs e) {
            // Tag holds the setting column stored when the popup was opened on that column's
            // header.
            int col = (int)mnu_Popup.Tag;
            for (int row = 0; row < dGV_Set.Rows.Count; row++) {
                dGV_Set[col, row].Value = "";
                dGV_Set[col, row].Style.BackColor = Color.White;
            }
            Cur_Cell_Release(dGV_Set);
            txt_Dummy.Select();
        }
        private void mnu_Popup_MouseEnter(object sender, EventArgs e) {
            int col = (int)mnu_Popup.Tag;
            // Spaces are taken out of the header, so "Ch 2" is shown as "Ch2".
            this.stb_Guide_Msg.Text = string.Format("Clear the {0:0} setting value by click right button.", this.dGV_Set.Columns[col].HeaderText.Replace(" ", ""));
        }
        private void mnu_Popup_MouseLeave(object sender, EventArgs e) {
            this.stb_Guide_Msg.Text = "";
        }
        private void lst_COM_Port_MouseEnter(object sender, EventArgs e) {
            // The hand cursor is shown only while there are ports to choose from; Obj_MouseLeave
            // puts the cursor back.
            if (this.lst_COM_Port.Items.Count > 0) {
                stb_Guide_Msg.Text = "After selecting the COM port, click the \"Set\" button. Will be registered in \"Selected Port\".";
                Cursor = Cursors.Hand;
            } else {
                stb_Guide_Msg.Text = "There are no available COM port.";
            }
        }
        private void lst_COM_Port_SelectedIndexChanged(object sender, EventArgs e) {
            // In IO_Interface mode a selected port is enough to send; in Driver mode a column must
            // also have been chosen by a header click.
            if (Equipment == CONNECTION.IO_Interface) {
                if (lst_COM_Port.SelectedItems.Count > 0) {
                    this.btn_Set.Enabled = true;
                    this.btn_Set.BackColor = Color.SandyBrown;
                } else {
                    this.btn_Set.Enabled = false;
                    this.btn_Set.BackColor = Color.PeachPuff;
                }
            } else {
                if (Select_Col > 0) {
                    this.btn_Set.Enabled = true;
                    this.btn_Set.BackColor = Color.SandyBrown;
                } else {
                    this.btn_Set.Enabled = false;
                    this.btn_Set.BackColor = Color.PeachPuff;
                }
            }
        }
        private void Obj_MouseLeave(object sender, EventArgs e) {
            stb_Guide_Msg.Text = "";
            Cursor = Cursors.Default;
        }
        private void btn_Set_Click(object sender, EventArgs e) {
            int col;
            int row;
            bool RetCode = false;

            // Proc_Kind holds the button caption at the time of the click.
            Proc_Kind = this.btn_Set.Text;
            Clear_BackColor();

            // 読込んだ設定値のチェック
            if (Equipment == CONNECTION.IO_Interface) {
                for (col = 2; col < dGV_Set.Columns.Count; col += 2) {
                    RetCode = Check_Min_Max_Val(col);
                    if (!RetCode) {
                        break;
                    }
                }
            } else {
                col = Select_Col;
                RetCode = Check_Min_Max_Val(col);
            }
            // 読込んだ設定値のチェック　ＯＫ
            if (RetCode) {
                // The button and port list stay disabled for the whole exchange; OK_Response,
                // NG_Response or SendCheckMessage enable them again.
                btn_Set.Enabled = false;
                this.btn_Set.BackColor = Color.PeachPuff;
                this.lst_COM_Port.Enabled = false;
                btn_Set.Refresh();
                lst_COM_Port.Refresh();
                // 送信管理テーブル初期化
                this.IO_Manage = new IO_PORTS[1];
                int p = 0;
                this.IO_Manage[p].chk_timer = new System.Windows.Forms.Timer();
                // Removing the handler before adding it keeps the handler from being attached
                // twice.
                this.IO_Manage[p].chk_timer.Tick -= new EventHandler(this.chk_timer_Tick);
                this.IO_Manage[p].chk_timer.Tick += new EventHandler(this.chk_timer_Tick);
                // A reply must arrive within 5000 ms, or chk_timer_Tick ends the exchange with
                // "NG".
                this.IO_Manage[p].chk_timer.Interval = 5000;
                this.IO_Manage[p].chk_timer.Tag = p;
                this.IO_Manage[p].send_p = 0;
                this.IO_Manage[p].col = 2;
                // Both flags stay true, meaning idle, until SendCheckMessage opens the port and
                // sends the first command.
                this.IO_Manage[p].Ignore_Flag = true;
                this.IO_Manage[p].finish_flag = true;
                // The synchronized wrapper locks each add from the receive handler and each
                // removal in OK_Response.
                this.IO_Manage[p].rcv_msg = ArrayList.Synchronized(new ArrayList());
                this.IO_Manage[p].sr_port = new Serial();
                this.IO_Manage[p].sr_port.ID = p;
                this.IO_Manage[p].sr_port.ReceiveMessage -= new Serial.ReceiveDelegate(this.sr_port_ReceiveMessage);
                this.IO_Manage[p].sr_port.ReceiveMessage += new Serial.ReceiveDelegate(this.sr_port_ReceiveMessage);
                this.IO_Manage[p].sr_port.Aborted -= new Serial.AbortDelegate(this.sr_port_Aborted);
                this.IO_Manage[p].sr_port.Aborted += new Serial.AbortDelegate(this.sr_port_Aborted);
                // The port is the one selected in the list; nothing is opened until
                // SendCheckMessage.
                this.IO_Manage[p].Port_Name = lst_COM_Port.Text;
                this.IO_Manage[p].sr_port.Buf_Clear(false);

                // IO_Interface always starts at the first channel, column 2; OK_Response then
                // steps Select_Col by 2.
                if (Equipment == CONNECTION.IO_Interface) Select_Col = 2;

                // The first command is sent here; the rest are sent from OK_Response as each reply
                // arrives.
                SendCheckMessage(Select_Col);

            } else {
                // 読込んだ設定値のチェック　ＮＧ
                for (row = 0; row < dGV_Set.Rows.Count; row++) {
                    dGV_Set[col, row].Style.BackColor = Color.PeachPuff;
                }
                int ch = col / 2;
                string term = string.Format("The setting of channel {0:0} is insufficient.", ch);
                string title = dGV_Set.Columns[col].HeaderText + " set error";
                System.Windows.Forms.MessageBox.Show(term, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        private void btn_Set_MouseEnter(object sender, EventArgs e) {
            stb_Guide_Msg.Text = "Send the message to the selected COM ports.";
            Cursor = Cursors.Hand;
        }
        private void dGV_Set_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            int row = e.RowIndex;
            int col = e.ColumnIndex;
            // For a setting cell the term is shown without its last three characters, so
            // "Count(n)" becomes "Count".
            if (row >= 0 && col >= 2 && (col % 2) == 0) {
                string msg = dGV_Set[1, row].Value.ToString();
                msg = msg.Substring(0, msg.Length - 3);
                stb_Guide_Msg.Text = "Set the \"" + msg + "\"";
                Cursor = Cursors.Hand;
            } else if (row < 0 && col >= 2 && (col % 2) == 0) {
                // On a Driver column header, the right-click hint appears when any row has a
                // value, and the left-click hint is added only when every row is filled, which is
                // what dGV_Set_ColumnHeaderMouseClick needs to select the column.
                if (Equipment == CONNECTION.Driver) {
                    stb_Guide_Msg.Text = "";
                    for (row = 0; row < dGV_Set.Rows.Count; row++) {
                        if (dGV_Set[col, row].Value.ToString().Trim() != "") {
                            break;
                        }
                    }
                    if (row < dGV_Set.Rows.Count) {
                        stb_Guide_Msg.Text = string.Format("Click on the right button to display the popup menu.  ");
                        Cursor = Cursors.Hand;
                    }
                    for (row = 0; row < dGV_Set.Rows.Count; row++) {
                        if (dGV_Set[col, row].Value.ToString().Trim() == "") {
                            break;
                        }
                    }
                    if (row == dGV_Set.Rows.Count) {
                        stb_Guide_Msg.Text += string.Format("Click on the left button to select the setting value of {0:0}.", dGV_Set.Columns[col].HeaderText);
                        Cursor = Cursors.Hand;
                    } else {
                        Cursor = Cursors.Default;
                    }
                } else {
                    for (row = 0; row < dGV_Set.Rows.Count; row++) {
                        if (dGV_Set[col, row].Value.ToString().Trim() != "") {
                            break;
                        }
                    }
                    if (row < dGV_Set.Rows.Count) {
                        stb_Guide_Msg.Text = string.Format("Click on the right button to display the popup menu.");
                        Cursor = Cursors.Hand;
                    } else {
                        stb_Guide_Msg.Text = "";
                        Cursor = Cursors.Default;
                    }
                }
            } else {
                stb_Guide_Msg.Text = "";
                Cursor = Cursors.Default;
            }
        }
        private void dGV_Set_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            int col;
            int row;

            col = e.ColumnIndex;
            Clear_BackColor();
            // Any header click first drops the previous column choice, so clicking an incomplete
            // column leaves none chosen.
            Select_Col = 0;
            // Only a Driver setting column with every row filled can be chosen; it is coloured,
            // and Set is enabled when a port is also selected.
            if (col >= 2 && (col % 2) == 0 && Equipment == CONNECTION.Driver) {
                for (row = 0; row < dGView.Rows.Count; row++) {
                    if (dGView[col, row].Value.ToString() == "") {
                        break;
                    }
                }
                if (row == dGView.Rows.Count) {
                    Select_Col = col;
                    for (row = 0; row < dGView.Rows.Count; row++) {
                        dGView[col, row].Style.BackColor = Color.PeachPuff;
                    }
                    if (this.lst_COM_Port.SelectedItems.Count > 0) {
                        this.btn_Set.Enabled = true;
                        this.btn_Set.BackColor = Color.SandyBrown;
                    }
                }
            } else {
                Cur_Cell_Release(dGView);
            }
        }
        private void dGV_Set_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            int row = e.RowIndex;
            int col = e.ColumnIndex;

            // Editing a cell whitens the whole column, which removes the chosen-column and
            // corrected-value marks.
            for (int r = 0; r < dGV_Set.Rows.Count; r++) {
                dGV_Set[col, r].Style.BackColor = Color.White;
            }
            float setval;
            // Units are removed before checking, so "0.5 s" becomes "0.5"; each row below writes
            // either a normalised value or "" into Set_Dt, and the bound grid then shows that
            // value.
            string setTerm = dGView[col, row].Value.ToString().Replace("ms", "").Replace("s", "").Trim();
            if (setTerm != "") {
                try {
                    // 判定
                    switch (row) {
                        // Only the rate values offered by the row 0 drop-down are kept.
                        case 0: // Count Pulse Rate
                            switch (setTerm) {
                                case "0":
                                case "5":
                                case "10":
                                case "15":
                                case "20":
                                    Set_Dt.Rows[row][col] = setTerm;
                                    break;
                                default:
                                    Set_Dt.Rows[row][col] = "";
                                    break;
                            }
                            break;
                        case 1: // Use All Functions
                            if (setTerm.ToUpper() == "ON") {
                                Set_Dt.Rows[row][col] = "On";
                            } else if (setTerm.ToUpper() == "OFF") {
                                Set_Dt.Rows[row][col] = "Off";
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 2: // Count
                            // Count must lie between 1 and 99; "0" or "100" is cleared.
                            int n = int.Parse(setTerm);
                            if (n > 0 && n < 100) {
                                Set_Dt.Rows[row][col] = string.Format("{0:0}", n);
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 3: // Count pulse min.t
                        case 4: // Count pulse max.t
                            // Pulse models take whole counts from 0 to 9999; other models take
                            // seconds below 10, shown with two decimals, so "1.5" becomes "1.50
                            // s".
                            if (frm_Main.Setting_Driver_Type == "Pulse") {
                                n = int.Parse(setTerm);
                                if (n >= 0 && n < 10000) {
                                    Set_Dt.Rows[row][col] = string.Format("{0:0}", n);
                                } else {
                                    Set_Dt.Rows[row][col] = "";
                                }
                            } else {
                                setval = float.Parse(setTerm);
                                if (setval >= 0 && setval < 10.0) {
                                    Set_Dt.Rows[row][col] = string.Format("{0:0.00} s", setval);
                                } else {
                                    Set_Dt.Rows[row][col] = "";
                                }
                            }
                            break;
                        case 5: // Working reset timer
                            // Kept when 0 <= value < 4 and shown with one decimal, so "2" becomes
                            // "2.0 s".
                            setval = float.Parse(setTerm);
                            if (setval >= 0 && setval < 4.0) {
                                Set_Dt.Rows[row][col] = string.Format("{0:0.0} s", setval);
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 6: // Rev. count timer
                            setval = float.Parse(setTerm);
                            // Accepts 0.1 to 1.0 inclusive; "0.05" or "1.5" is cleared.
                            if (setval >= 0.1 && setval <= 1.0) {
                                Set_Dt.Rows[row][col] = string.Format("{0:0.0} s", setval);
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 7: // Noise count
                            if (setTerm != "") {
                                // The tens digit must be below 4 and the units digit 2 or 3: "23"
                                // gives s1 = 2, s2 = 3 and stays "23", "3" becomes "03", and "41"
                                // is cleared.
                                n = int.Parse(setTerm);
                                int s1 = n / 10;
                                int s2 = n % 10;
                                if (s1 < 4 && (s2 == 2 || s2 == 3)) {
                                    Set_Dt.Rows[row][col] = string.Format("{0:00}", n);
                                } else {
                                    Set_Dt.Rows[row][col] = "";
                                }
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 8: // Noise Timer
                            if (setTerm != "") {
                                // Only 0 to 3 are kept, the same values as the row 8 drop-down.
                                n = int.Parse(setTerm);
                                if (n >= 0 && n < 4) {
                                    Set_Dt.Rows[row][col] = string.Format("{0:0}", n);
                                } else {
                                    Set_Dt.Rows[row][col] = "";
                                }
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 9: // NCL OP Lock
                            // Case is ignored, and the text is stored in the exact "Lock"/"UnLock"
                            // form that MakeUp_SendCommand compares.
                            if (setTerm.ToUpper() == "LOCK") {
                                Set_Dt.Rows[row][col] = "Lock";
                            } else if (setTerm.ToUpper() == "UNLOCK") {
                                Set_Dt.Rows[row][col] = "UnLock";
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                        case 10: // Torque up ignore time
                            setval = float.Parse(setTerm);
                            if (0.0 <= setval && setval < 10.0) {
                                Set_Dt.Rows[row][col] = string.Format("{0:0.0} s", setval);
                            } else {
                                Set_Dt.Rows[row][col] = "";
                            }
                            break;
                    }

                    // 送信データの有無チェック
                    Send_Data_Check();

                    lbl_Caution.Visible = false;
                } catch {
                    Set_Dt.Rows[row][col] = "";
                }
            } else {
                Set_Dt.Rows[row][col] = "";
            }
        }
        private void dGV_Set_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            int row = e.RowIndex;
            int col = e.ColumnIndex;
            // A left click on row 1 or 9 of a setting column steps its value; other setting cells
            // are recorded for the arrow keys and Delete.
            if (e.Button == MouseButtons.Left) {
                if (col >= 2 && (col % 2) == 0) {
                    switch (row) {
                        case 1:
                            // Cycles "" to "On" to "Off" and back to "".
                            if (Set_Dt.Rows[row][col].ToString() == "") {
                                Set_Dt.Rows[row][col] = "On";
                            } else if (Set_Dt.Rows[row][col].ToString() == "On") {
                                Set_Dt.Rows[row][col] = "Off";
                            } else if (Set_Dt.Rows[row][col].ToString() == "Off") {
                                Set_Dt.Rows[row][col] = "";
                            }
                            // The one-shot timer clears the current cell just after this click has
                            // been handled, so the cycled cell is not left current or open for
                            // editing.
                            tmr_Cur_Release.Tag = dGView;
                            tmr_Cur_Release.Enabled = true;
                            Sel_Row = 0;
                            Sel_Col = 0;
                            break;
                        case 9:
                            // Cycles "" to "UnLock" to "Lock" and back to "".
                            if (Set_Dt.Rows[row][col].ToString() == "") {
                                Set_Dt.Rows[row][col] = "UnLock";
                            } else if (Set_Dt.Rows[row][col].ToString() == "UnLock") {
                                Set_Dt.Rows[row][col] = "Lock";
                            } else if (Set_Dt.Rows[row][col].ToString() == "Lock") {
                                Set_Dt.Rows[row][col] = "";
                            }
                            tmr_Cur_Release.Tag = dGView;
                            tmr_Cur_Release.Enabled = true;
                            Sel_Row = 0;
                            Sel_Col = 0;
                            break;
                        default:
                            Sel_Row = e.RowIndex;
                            Sel_Col = e.ColumnIndex;
                            break;
                    }
                } else {
                    tmr_Cur_Release.Tag = dGView;
                    tmr_Cur_Release.Enabled = true;
                    Sel_Row = 0;
                    Sel_Col = 0;
                }
            } else {
                // A right click on a setting column header opens the popup at that column's left
                // edge: x is the grid's left plus the widths of all columns before it.
                if (row == -1 && col >= 2 && (col % 2) == 0) {
                    Point p;
                    int x = dGV_Set.Left;
                    for (int i = 0; i < col; i++) {
                        x += dGV_Set.Columns[i].Width;
                    }
                    p = new Point(x, e.Y);
                    mnu_Popup.Show(dGV_Set, p);
                    // The column is stored for popmnu_Clear_Click and for the popup's status text.
                    mnu_Popup.Tag = col;
                }
            }
        }
        /// <summary>
        /// データソース更新用フック
        /// </summary>
        private void dGV_Set_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            // Presses on the No or Term columns or on a header release the current cell, so those
            // cells are never left selected.
            if (e.ColumnIndex < 2 || e.RowIndex < 0) {
                tmr_Cur_Release.Tag = dGView;
                tmr_Cur_Release.Enabled = true;
            }
        }
        private void dGV_Set_Leave(object sender, EventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            stb_Guide_Msg.Text = "";
            // Leaving the grid drops the keyboard selection and releases the current cell.
            Sel_Row = 0;
            Sel_Col = 0;
            tmr_Cur_Release.Tag = dGView;
            tmr_Cur_Release.Enabled = true;

        }
        private void dGV_Set_KeyDown(object sender, KeyEventArgs e) {
            DataGridView dGView = (DataGridView)sender;
            // Keys act only while a cell chosen by a left click is recorded; Sel_Col 0 switches
            // this handling off.
            if (Sel_Row >= 0 && Sel_Col > 0) {
                switch (e.KeyCode) {
                    case Keys.Delete:
                        // Delete clears the recorded cell and whitens its column, then drops the
                        // selection.
                        dGV_Set[Sel_Col, Sel_Row].Value = "";
                        for (int s = 0; s < dGV_Set.Rows.Count; s++) {
                            dGV_Set[Sel_Col, s].Style.BackColor = Color.White;
                        }
                        Sel_Row = 0;
                        Sel_Col = 0;
                        tmr_Cur_Release.Tag = dGView;
                        tmr_Cur_Release.Enabled = true;
                        break;
                    case Keys.Down:
                        // Moving past the last row hands focus to the hidden text box and leaves
                        // Sel_Row where it is.
                        if (Sel_Row + 1 < dGV_Set.Rows.Count) {
                            Sel_Row++;
                        } else {
                            txt_Dummy.Select();
                        }
                        break;
                    case Keys.Up:
                        Sel_Row--;
                        if (Sel_Row < 0) {
                            Sel_Row = 0;
                            txt_Dummy.Select();
                        }
                        break;
                    case Keys.Right:
                        if (Sel_Col + 1 < dGV_Set.Columns.Count) {
                            Sel_Col++;
                        } else {
                            txt_Dummy.Select();
                        }
                        break;
                    case Keys.Left:
                        // Moving left of column 2 sets Sel_Col to 0, for example from 2 to 1 and
                        // then to 0, which ends key handling until the next click.
                        Sel_Col--;
                        if (Sel_Col < 2) {
                            Sel_Col = 0;
                            txt_Dummy.Select();
                        }
                        break;
                }

                // 送信データの有無チェック
                Send_Data_Check();
            }
        }
        private void tmr_Port_Check_Tick(object sender, EventArgs e) {
            int p;
            ArrayList lost_ports = new ArrayList();
            ArrayList com_no = new ArrayList();
            string[] Ports = System.IO.Ports.SerialPort.GetPortNames();

            // メニュー表示済みのポートが突然なくなったトラブル対策
            foreach (string port in lst_COM_Port.Items) {
                for (p = 0; p < Ports.Length; p++) {
                    if (Ports[p] == port) {
                        break;
                    }
                }
                if (p == Ports.Length) {
                    lost_ports.Add(port);
                }
            }
            if (lost_ports.Count > 0) {
                for (p = 0; p < lost_ports.Count; p++) {
                    lst_COM_Port.Items.Remove(lost_ports[p].ToString());
                }
            }

            // 新規追加のポートを追加する
            foreach (string port in Ports) {
                // Each name must be "COM" followed by digits for int.Parse; the numbers are sorted
                // so new ports are added in numeric order, COM3 before COM10, which a text sort
                // would reverse.
                p = int.Parse(port.Replace("COM", ""));
                com_no.Add(p);
            }
            com_no.Sort();

            foreach (int val in com_no) {
                string item = "COM" + val.ToString();
                // Ports already listed keep their place; only missing ones are added at the end.
                if (lst_COM_Port.Items.IndexOf(item) < 0) {
                    lst_COM_Port.Items.Add(item);
                }
            }
        }
        private void tmr_Cur_Release_Tick(object sender, EventArgs e) {
            // One-shot: the timer stops itself and then releases the current cell of the grid
            // stored in its Tag.
            this.tmr_Cur_Release.Enabled = false;
            DataGridView dGView = (DataGridView)tmr_Cur_Release.Tag;
            Cur_Cell_Release(dGView);
        }

        /// <summary>
        /// 設定値の手入力のチェック（項目間チェック）
        /// </summary>
        private bool Check_Min_Max_Val(int sel_col) {
            float min, max;
            bool result;
            int ok_ct, ng_ct, row;

            ok_ct = ng_ct = 0;
            for (row = 0; row < dGV_Set.Rows.Count; row++) {
                if (dGV_Set[sel_col, row].Value.ToString() != "") {
                    ok_ct++;
                } else {
                    ng_ct++;
                }
            }
            if (ok_ct == dGV_Set.Rows.Count) {
                // Only "s" is removed, so seconds text such as "1.20 s" and bare pulse counts such
                // as "120" both parse as float.
                min = float.Parse(dGV_Set[sel_col, 3].Value.ToString().Replace("s", "").Trim());
                max = float.Parse(dGV_Set[sel_col, 4].Value.ToString().Replace("s", "").Trim());
                if (min <= max) {
                    result = true;
                } else {
                    result = false;
                }
            } else if (ng_ct== dGV_Set.Rows.Count) {
                result = true;
            } else {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// チェック・設定対象の終了確認
        /// </summary>
        private bool Result_Check() {
            bool result = true;
            for (int n = 0; n < this.IO_Manage.Length; n++) {
                result = IO_Manage[n].finish_flag;
                if (!result)
                {
                    break;
                }
            }
            return (result);
        }

        /// <summary>
        /// 送信データの有無チェック
        /// </summary>
        private bool Send_Data_Check() {
            int row = 0;
            int col = 0;
            bool ret = true;

            for (col = 2; col < dGV_Set.Columns.Count; col++) {
                for (row = 0; row < dGV_Set.Rows.Count; row++) {
                    if (dGV_Set[col, row].Value.ToString() == "") {
                        break;
                    }
                }
                if (row == dGV_Set.Rows.Count) {
                    ret = true;
                    break;
                }
            }
            return (ret);
        }

        /// <summary>
        /// Builds the commands only when every row of Select_Col is filled, reading the values from
        /// col; with any empty row Set_Command stays empty, which SendCheckMessage treats as
        /// nothing to send.
        /// </summary>
        private void MakeUp_SendCommand(int col) {
            string stW;
            DataGridView dGView = dGV_Set;
            Set_Command = new ArrayList();
            if (Select_Col < dGView.Columns.Count) {
                int row;
                for (row = 0; row < dGView.Rows.Count; row++) {
                    if (dGView[Select_Col, row].Value.ToString() == "") {
                        break;
                    }
                }
                Cur_Cell_Release(dGView);
                if (row == dGView.Rows.Count) {
                    // IO_Interface first selects the channel, with n = col / 2, so column 6 sends
                    // "Sa:3"; this extra first command shifts replies so that command k belongs to
                    // row k - 1.
                    if (Equipment == CONNECTION.IO_Interface) {
                        int n = col / 2;
                        Set_Command.Add(string.Format("Sa:{0:0}", n));
                    }
                    stW = dGView[col, 0].Value.ToString();
                    Set_Command.Add(string.Format("SR:{0:0}", int.Parse(stW)));
                    stW = dGView[col, 1].Value.ToString();
                    // "On" sends SP:0; any other value sends SP:1.
                    if (stW == "On") {
                        Set_Command.Add("SP:0");
                    } else {
                        Set_Command.Add("SP:1");
                    }
                    stW = dGView[col, 2].Value.ToString();
                    Set_Command.Add(string.Format("Sn:{0:00}", int.Parse(stW)));
                    // Dot and "s" are removed and the rest is read as an integer, so "0.50 s"
                    // becomes "050" and is sent as "Sc:50", while a pulse count "5" is sent as
                    // "Sc:05".
                    stW = dGView[col, 3].Value.ToString().Replace(".", "").Replace("s" , "").Trim();
                    Set_Command.Add(string.Format("Sc:{0:00}", int.Parse(stW)));
                    stW = dGView[col, 4].Value.ToString().Replace(".", "").Replace("s", "").Trim();
                    Set_Command.Add(string.Format("SC:{0:00}", int.Parse(stW)));
                    // Timer values become tenths of a second: "1.0 s" gives "St:10" and "0.4 s"
                    // gives "Sr:04".
                    stW = dGView[col, 5].Value.ToString().Replace(".", "").Replace("s", "").Trim();
                    Set_Command.Add(string.Format("St:{0:00}", int.Parse(stW)));
                    stW = dGView[col, 6].Value.ToString().Replace(".", "").Replace("s", "").Trim();
                    Set_Command.Add(string.Format("Sr:{0:00}", int.Parse(stW)));
                    stW = dGView[col, 7].Value.ToString().Replace(".", "");
                    Set_Command.Add(string.Format("Sd:{0:00}", int.Parse(stW)));
                    stW = dGView[col, 8].Value.ToString().Replace(".", "");
                    Set_Command.Add(string.Format("SU:{0:0}", int.Parse(stW)));
                    stW = dGView[col, 9].Value.ToString().Replace(".", "");
                    // "Lock" sends So:1; "UnLock" sends So:0.
                    if (stW == "Lock") {
                        Set_Command.Add("So:1");
                    } else {
                        Set_Command.Add("So:0");
                    }
                    // "0.0 s" becomes "00" and is sent as "SG:00"; this is the last command,
                    // matching row 10.
                    stW = dGView[col, 10].Value.ToString().Replace(".", "").Replace("s", "").Trim();
                    Set_Command.Add(string.Format("SG:{0:00}", int.Parse(stW)));
                    Cur_Cell_Release(dGView);
                }
            }
        }
        /// <summary>
        /// 設定項目を選択した状況で「Set」ボタンを押された時
        /// </summary>
        private void SendCheckMessage(int col) {
            int n;
            RES_INFO res_info;
            res_info = new RES_INFO();
            // A column past the grid, reached when IO_Interface steps beyond channel 4, means the
            // exchange is over, and the controls are enabled again.
            if (col < dGV_Set.Columns.Count) {
                MakeUp_SendCommand(col);
                if (Set_Command.Count > 0) {
                    // 送受信管理テーブルにデータの登録
                    for (n = 0; n < this.IO_Manage.Length; n++) {
                        // Open port status initialized to "Normal close"
                        if (IO_Manage[n].sr_port.Status == Serial.STATUS.Close) {
                            // A closed port is opened with Open_Proc at 38400 and
                            // Serial.PARITY.Even; the status is checked again to see whether
                            // opening worked.
                            IO_Manage[n].sr_port.Open_Proc(IO_Manage[n].Port_Name, 38400, Serial.PARITY.Even);
                        }
                        if (IO_Manage[n].sr_port.Status == Serial.STATUS.Open) {
                            IO_Manage[n].send_p = 0;
                            // col + 1 is the result column next to the channel column, where
                            // replies write OK, NG or X.
                            IO_Manage[n].col = col + 1;
                            IO_Manage[n].send_msg = Set_Command[0].ToString();
                            IO_Manage[n].finish_flag = false;
                            IO_Manage[n].Ignore_Flag = false;
                            // Only the first command goes out here; the 5000 ms timer then waits
                            // for its reply.
                            IO_Manage[n].sr_port.Send(Set_Command[0].ToString());
                            IO_Manage[n].chk_timer.Enabled = true;
                        } else {
                            IO_Manage[n].send_p = 0;
                            IO_Manage[n].col = col + 1;
                            res_info.no = n;
                            // A port that is still not open gets "X" in its result cell through
                            // NG_Response, which also enables the controls again.
                            res_info.msg = Non_Connect;
                            NG_Response(res_info);
                        }
                    }
                } else {
                    this.lst_COM_Port.Enabled = true;
                    if (Equipment == CONNECTION.IO_Interface) {
                        this.btn_Set.Enabled = true;
                        this.btn_Set.BackColor = Color.SandyBrown;
                    }
                }
            } else {
                this.lst_COM_Port.Enabled = true;
                if(Equipment == CONNECTION.IO_Interface) {
                    this.btn_Set.Enabled = true;
                    this.btn_Set.BackColor = Color.SandyBrown;
                }
            }
        }
        /// <summary>
        /// Setting columns go white, and result columns go light green and are emptied; in Driver
        /// mode Set stays disabled until a column is chosen again, while in IO_Interface mode it
        /// follows the port selection.
        /// </summary>
        private void Clear_BackColor() {
            this.lbl_Caution.Visible = false;
            for (int r = 0; r < dGV_Set.Rows.Count; r++) {
                for (int c = 2; c < dGV_Set.Columns.Count; c++) {
                    if ((c % 2) == 0) {
                        dGV_Set[c, r].Style.BackColor = Color.White;
                    } else {
                        dGV_Set[c, r].Style.BackColor = Light_Green;
                        dGV_Set[c, r].Value = "";
                    }
                }
            }
            if (Equipment == CONNECTION.Driver) {
                btn_Set.Enabled = false;
                this.btn_Set.BackColor = Color.PeachPuff;
            } else {
                if (this.lst_COM_Port.SelectedIndex >= 0) {
                    btn_Set.Enabled = true;
                    this.btn_Set.BackColor = Color.SandyBrown;
                } else {
                    btn_Set.Enabled = false;
                    this.btn_Set.BackColor = Color.PeachPuff;
                }
            }
            Cur_Cell_Release(dGV_Set);
            dGV_Set.Refresh();
        }

        /// <summary>
        /// グリッド表示初期設定
        /// </summary>
        private int Grid_Display(DataGridView dGView, int[] col_width, DataGridViewContentAlignment[] disp_pos, string[] term_name, string[] disp_name) {
            dGView.EnableHeadersVisualStyles = false;
            // Row headers are hidden here, so the width sum starts at 0.
            dGView.RowHeadersVisible = false;
            int c;
            int width;
            if (dGView.RowHeadersVisible)
                width = dGView.RowHeadersWidth;
            else
                width = 0;

            for (c = 0; c < col_width.Length; c++) {
                dGView.Columns[c].Width = col_width[c];
                if (col_width[c] == 0) {
                    dGView.Columns[c].Visible = false;
                } else {
                    width += dGView.Columns[c].Width;
                }
                dGView.Columns[c].HeaderText = disp_name[c];
                dGView.Columns[c].Name = term_name[c];
                dGView.Columns[c].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                if (c == 0 || c == 1) {
                    dGView.Columns[c].DefaultCellStyle.BackColor = Title_Back_Color;
                } else {
                    dGView.Columns[c].DefaultCellStyle.BackColor = Color.White;
                }
                // A cleared cell writes "" to the table, the same value every emptiness check in
                // this form compares against.
                dGView.Columns[c].DefaultCellStyle.DataSourceNullValue = "";
                dGView.Columns[c].DefaultCellStyle.Alignment = disp_pos[c];
                // Sorting is turned off so grid row k always stays the Term_Data row k that the
                // row switches expect.
                dGView.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dGView.MultiSelect = false;

            dGView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dGView.ColumnHeadersHeight = (int)(dGView.Font.Height * 1.5);
            dGView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dGView.ColumnHeadersDefaultCellStyle.BackColor = Title_Back_Color;

            dGView.RowHeadersDefaultCellStyle.BackColor = Title_Back_Color;

            dGView.RowTemplate.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dGView.DefaultCellStyle.SelectionBackColor = Select_Back_Color;
            dGView.DefaultCellStyle.SelectionForeColor = Black;

            dGView.AllowUserToResizeColumns = false;
            dGView.AllowUserToResizeRows = false;
            dGView.AllowUserToAddRows = false;
            dGView.AllowUserToDeleteRows = false;
            dGView.AllowUserToResizeColumns = false;
            dGView.AllowUserToResizeRows = false;
            return width + 1;
        }

        private void Cur_Cell_Release(DataGridView dGView) {
            try {
                // Ends selection and any edit in progress; any exception is ignored so callers
                // never fail here.
                dGView.CurrentCell = null;
            }
            catch {
            }
        }
        /// <summary>
        /// 応答確認タイマタイムアウト時の動作
        /// </summary>
        private void chk_timer_Tick(object sender, EventArgs e) {
            System.Windows.Forms.Timer sd_timer = (System.Windows.Forms.Timer)sender;
            int n;
            RES_INFO res_info;
            res_info = new RES_INFO();
            // A timeout with no reply stops the timer and ends the exchange with "NG" for the port
            // index held in Tag.
            sd_timer.Enabled = false;
            n = int.Parse(sd_timer.Tag.ToString());
            res_info.no = n;
            res_info.msg = NG_Msg;
            this.NG_Response(res_info);
        }
        /// <summary>
        /// シリアルポートからメンバへデータ到着時に呼び出されるメソッド
        /// </summary>
        /// <param name="sender">シリアルポートのオブジェクト</param>
        /// <param name="message">シリアルポートから受信したデータ</param>
        private void sr_port_ReceiveMessage(object sender, String message) {
            Rcv_OK_Delegate rcv_ok = new Rcv_OK_Delegate(OK_Response);
            Rcv_NG_Delegate rcv_ng = new Rcv_NG_Delegate(NG_Response);
            Send_Delegate send_timer = new Send_Delegate(Send_Timer);
            RES_INFO res_info;
            res_info = new RES_INFO();

            Serial objSerial = (Serial)sender;          // 送信元のオブジェクト
            int id = objSerial.ID;
            // A "TYPE:" reply is compared with the owner's driver type, and only a mismatch is
            // acted on, ending the exchange with "Type Err.".
            if (message.IndexOf("TYPE:", 0) == 0) {
                string[] st = message.Split(':');
                if (frm_Main.Setting_Driver_Type != st[1]) {
                    res_info.no = id;
                    res_info.msg = Type_Err;
                    // BeginInvoke runs the handlers on the form's UI thread, whichever thread
                    // raised the event, so grid and control changes happen there.
                    this.BeginInvoke(rcv_ng, res_info);
                }
            } else {
                // An active exchange queues the reply for OK_Response; while ignored, only an "AG"
                // reply restarts the command list.
                if (IO_Manage[id].Ignore_Flag == false) {
                    IO_Manage[id].rcv_msg.Add(message);
                    this.BeginInvoke(rcv_ok, id);
                } else {
                    string[] str = message.Split(':');
                    if(str[0] == "AG") {
                        this.BeginInvoke(send_timer, id);
                    }
                }
            }
            Application.DoEvents();

        }
        /// <summary>
        /// シリアルポートのアボートを呼び出されるメソッド
        /// </summary>
        /// <param name="sender">シリアルポートのオブジェクト</param>
        /// <param name="portname">アボートしたポート名</param>
        private void sr_port_Aborted(object sender, string portname) {
            // The abort is passed on to the owner on the UI thread.
            Port_Abort_Delegate port_abort = new Port_Abort_Delegate(port_Aborted);
            this.BeginInvoke(port_abort, portname);
        }
        /// <summary>
        /// 送受信のアボート処理
        /// </summary>
        /// <param name="portname">アボートしたポート名</param>
        private void port_Aborted(string portname) {
            frm_Main.COM_Abort_Process(portname);
        }
        /// <summary>
        /// 通信のリトライ待ち（wait time elapsed）
        /// </summary>
        private void Send_Timer(int n) {
            // Restarts the exchange from the first command; the timer is enabled again only when
            // the send succeeds, and a failed send ends the exchange as an abort.
            IO_Manage[n].chk_timer.Enabled = false;
            IO_Manage[n].send_p = 0;
            IO_Manage[n].Ignore_Flag = false;
            string msg = Set_Command[IO_Manage[n].send_p].ToString();
            IO_Manage[n].send_msg = msg;
            if(IO_Manage[n].sr_port.Send(msg)) {
                IO_Manage[n].chk_timer.Enabled = true;
            } else {
                IO_Manage[n].finish_flag = true;
                port_Aborted(IO_Manage[n].Port_Name);
            }
        }

        /// <summary>
        /// 電子カウンタ応答確認
        /// </summary>
        /// <param name="n">受信ボードINDEX</param>
        private void OK_Response(int n) {
            int sel_row;
            int col;
            RES_INFO res_info;
            res_info = new RES_INFO();
            // The reply timer stops while the queue is handled, and each send below starts it
            // again.
            IO_Manage[n].chk_timer.Enabled = false;

            // Replies are taken in arrival order until the queue is empty.
            while (IO_Manage[n].rcv_msg.Count > 0)
            {
                string msg = IO_Manage[n].rcv_msg[0].ToString();
                IO_Manage[n].rcv_msg.RemoveAt(0);
                if (IO_Manage[n].Ignore_Flag == false)
                {
                    string[] tx_Str = IO_Manage[n].send_msg.Split(':');
                    string[] rx_Str = msg.Split(':');
                    // A reply must echo the sent header with S changed to A, so "Sc" expects "Ac"
                    // and "SR" expects "AR".
                    if (tx_Str[0].Replace("S", "A") == rx_Str[0])
                    {
                        if (rx_Str[0] == "Aa")
                        {
                            // The channel-select echo must repeat the channel number; it marks no
                            // row and is followed by the first setting command.
                            if (int.Parse(tx_Str[1]) == int.Parse(rx_Str[1]))
                            {
                                IO_Manage[n].send_p++;
                                string msg1 = Set_Command[IO_Manage[n].send_p].ToString();
                                IO_Manage[n].send_msg = msg1;
                                if (IO_Manage[n].sr_port.Send(msg1))
                                {
                                    IO_Manage[n].chk_timer.Enabled = true;
                                }
                                else
                                {
                                    IO_Manage[n].finish_flag = true;
                                    port_Aborted(IO_Manage[n].Port_Name);
                                }
                            }
                            else
                            {
                                res_info.no = n;
                                res_info.msg = NG_Msg;
                                NG_Response(res_info);
                            }
                        }
                        else
                        {
                            int ch_val = int.Parse(rx_Str[1]);
                            // A value within one of the sent value is accepted, so sending "Sc:50"
                            // and receiving "Ac:51" passes because 50 lies between 50 and 52.
                            if (int.Parse(tx_Str[1]) >= ch_val - 1 && int.Parse(tx_Str[1]) <= ch_val + 1)
                            {
                                // "Ac" or "AC" は1ch少ないので暫定対応
                                if (Equipment == CONNECTION.IO_Interface)
                                {
                                    // The row of the command just answered: in IO_Interface mode
                                    // the leading "Sa" shifts it up by one.
                                    sel_row = IO_Manage[n].send_p - 1;
                                }
                                else
                                {
                                    sel_row = IO_Manage[n].send_p;
                                }
                                col = IO_Manage[n].col;
                                dGV_Set[col, sel_row].Value = "OK";
                                switch (rx_Str[0])
                                {
                                    case ("Ac"):
                                    case ("AC"):
                                        // リセット値設定はリアルタイムで表示
                                        if (Set_Dt.Rows[sel_row][col - 1].ToString() != rx_Str[1])
                                        {
                                            Set_Dt.Rows[sel_row][col - 1] = rx_Str[1];
                                            dGV_Set[col - 1, sel_row].Style.BackColor = Color.PeachPuff;
                                            lbl_Caution.Visible = true;
                                        }
                                        break;
                                }
                                Cur_Cell_Release(dGV_Set);
                                // 最終項目の場合
                                if (sel_row == Set_Dt.Rows.Count - 1)
                                {
                                    bool Send_Check_Flag = false;
                                    if (Equipment == CONNECTION.IO_Interface)
                                    {
                                        Select_Col = Select_Col + 2;
                                        if (Select_Col < dGV_Set.Columns.Count)
                                        {
                                            SendCheckMessage(Select_Col);
                                            if (Set_Command.Count > 0)
                                            {
                                                Send_Check_Flag = true;
                                            }
                                        }
                                    }
                                    if (!Send_Check_Flag)
                                    {
                                        IO_Manage[n].Ignore_Flag = true;

                                        // Port closed
                                        IO_Manage[n].finish_flag = true;    // Send & Receive end
                                        IO_Manage[n].sr_port.Close_Proc();
                                        lst_COM_Port.Enabled = true;

                                        if (Equipment == CONNECTION.IO_Interface)
                                        {
                                            btn_Set.Enabled = true;
                                            this.btn_Set.BackColor = Color.SandyBrown;
                                        }
                                    }
                                }
                                else
                                {
                                    // In Driver mode the echo of "SR" only marks its row; the next
                                    // command waits for the "AC" reply handled below.
                                    if (Equipment == CONNECTION.IO_Interface ||
                                        (Equipment == CONNECTION.Driver && tx_Str[0] != "SR"))
                                    {
                                        IO_Manage[n].send_p++;
                                        string msg1 = Set_Command[IO_Manage[n].send_p].ToString();
                                        IO_Manage[n].send_msg = msg1;
                                        if (IO_Manage[n].sr_port.Status == Serial.STATUS.Open)
                                        {
                                            if (IO_Manage[n].sr_port.Send(msg1))
                                            {
                                                IO_Manage[n].chk_timer.Enabled = true;
                                            }
                                            else
                                            {
                                                IO_Manage[n].finish_flag = true;
                                                port_Aborted(IO_Manage[n].Port_Name);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                res_info.no = n;
                                res_info.msg = NG_Msg;
                                NG_Response(res_info);
                            }
                        }
                    }
                    else
                    {
                        // After "SR", an "AC" reply sends the next command; other replies to "SR"
                        // are passed over.
                        if (tx_Str[0] == "SR")
                        {
                            if (rx_Str[0] == "AC")
                            {
                                IO_Manage[n].send_p++;
                                string msg1 = Set_Command[IO_Manage[n].send_p].ToString();
                                IO_Manage[n].send_msg = msg1;
                                if (IO_Manage[n].sr_port.Send(msg1))
                                {
                                    IO_Manage[n].chk_timer.Enabled = true;
                                }
                                else
                                {
                                    IO_Manage[n].finish_flag = true;
                                    port_Aborted(IO_Manage[n].Port_Name);
                                }
                            }
                        }
                        else
                        {
                            // Any other unexpected reply ends the exchange with "NG".
                            if (Set_Command.Count > 0)
                            {
                                res_info.no = n;
                                res_info.msg = NG_Msg;
                                NG_Response(res_info);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 応答クリア処理
        /// </summary>
        /// <param name="res_info">受信ボードINDEXと表示メッセージ</param>
        private void NG_Response(RES_INFO res_info) {
            // Ends the exchange for this port. The message is placed on the row of the last
            // command sent (send_p-1 after "Sa" in IO_Interface mode, send_p in Driver mode, and
            // never below row 0), and the port is closed.
            int n = res_info.no;
            int sel_row;
            int col;
            string msg = res_info.msg;
            IO_Manage[n].chk_timer.Enabled = false;
            IO_Manage[n].finish_flag = true;    // Send & Receive end
            IO_Manage[n].Ignore_Flag = true;
            sel_row = (Equipment == CONNECTION.IO_Interface) ? IO_Manage[n].send_p - 1 : IO_Manage[n].send_p;
            col = IO_Manage[n].col;
            if (sel_row < 0) sel_row = 0;
            dGV_Set[col, sel_row].Value = msg;
            Cur_Cell_Release(dGV_Set);
            if (IO_Manage[n].sr_port.Status == Serial.STATUS.Open) {
                // Port closed
                IO_Manage[n].sr_port.Close_Proc();
            }
            // The port list is always enabled again; Set is enabled only in IO_Interface mode,
            // since Driver mode needs a column chosen again by a header click.
            this.lst_COM_Port.Enabled = true;
            if (Equipment == CONNECTION.IO_Interface) {
                btn_Set.Enabled = true;
                btn_Set.BackColor = Color.SandyBrown;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes the designer's component container, which holds the two form timers and the
            // popup menu.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Set_Special));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.stb_Guide_Msg = new System.Windows.Forms.ToolStripStatusLabel();
            this.stb_Version = new System.Windows.Forms.ToolStripStatusLabel();
            this.stb_Company = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbl_Caution = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dGV_Set = new System.Windows.Forms.DataGridView();
            this.txt_Dummy = new System.Windows.Forms.TextBox();
            this.btn_Set = new System.Windows.Forms.Button();
            this.lst_COM_Port = new System.Windows.Forms.ListBox();
            this.lbl_Base_List = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tmr_Cur_Release = new System.Windows.Forms.Timer(this.components);
            this.lbl_File = new System.Windows.Forms.Label();
            this.tmr_Port_Check = new System.Windows.Forms.Timer(this.components);
            this.mnu_Popup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.popmnu_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGV_Set)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.mnu_Popup.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stb_Guide_Msg,
            this.stb_Version,
            this.stb_Company});
            this.statusStrip1.Location = new System.Drawing.Point(0, 502);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(932, 25);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // stb_Guide_Msg
            // 
            this.stb_Guide_Msg.Name = "stb_Guide_Msg";
            this.stb_Guide_Msg.Size = new System.Drawing.Size(727, 20);
            this.stb_Guide_Msg.Spring = true;
            this.stb_Guide_Msg.Text = "toolStripStatusLabel1";
            this.stb_Guide_Msg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stb_Version
            // 
            this.stb_Version.AutoSize = false;
            this.stb_Version.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.stb_Version.Name = "stb_Version";
            this.stb_Version.Size = new System.Drawing.Size(90, 20);
            this.stb_Version.Text = "Ver";
            // 
            // stb_Company
            // 
            this.stb_Company.AutoSize = false;
            this.stb_Company.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.stb_Company.Name = "stb_Company";
            this.stb_Company.Size = new System.Drawing.Size(100, 20);
            this.stb_Company.Text = "NORLEBEX Inc.";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightYellow;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lbl_Caution);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btn_Set);
            this.panel1.Controls.Add(this.lst_COM_Port);
            this.panel1.Controls.Add(this.lbl_Base_List);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.panel1.Location = new System.Drawing.Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(932, 474);
            this.panel1.TabIndex = 1;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // lbl_Caution
            // 
            this.lbl_Caution.AutoSize = true;
            this.lbl_Caution.ForeColor = System.Drawing.Color.Red;
            this.lbl_Caution.Location = new System.Drawing.Point(427, 443);
            this.lbl_Caution.Name = "lbl_Caution";
            this.lbl_Caution.Size = new System.Drawing.Size(341, 20);
            this.lbl_Caution.TabIndex = 34;
            this.lbl_Caution.Text = " * Peach background color: Corrected setting value.";
            this.lbl_Caution.Click += new System.EventHandler(this.panel1_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(648, 360);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(270, 66);
            this.label2.TabIndex = 33;
            this.label2.Text = "About Channel selection:\r\n Channel selection  can be selected only \r\n when connec" +
    "ted directly to the driver.";
            this.label2.Click += new System.EventHandler(this.panel1_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(415, 360);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 78);
            this.label1.TabIndex = 31;
            this.label1.Text = "Result\r\n      OK = Normal response\r\n      NG = No or invalid response\r\n      X" +
    " = Connection error  ";
            this.label1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.LightYellow;
            this.groupBox1.Controls.Add(this.dGV_Set);
            this.groupBox1.Controls.Add(this.txt_Dummy);
            this.groupBox1.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(796, 347);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Setting channel list";
            // 
            // dGV_Set
            // 
            this.dGV_Set.BackgroundColor = System.Drawing.Color.LightCyan;
            this.dGV_Set.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGV_Set.Location = new System.Drawing.Point(18, 26);
            this.dGV_Set.Name = "dGV_Set";
            this.dGV_Set.RowTemplate.Height = 21;
            this.dGV_Set.Size = new System.Drawing.Size(463, 307);
            this.dGV_Set.TabIndex = 29;
            this.dGV_Set.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGV_Set_CellMouseClick);
            this.dGV_Set.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGV_Set_ColumnHeaderMouseClick);
            this.dGV_Set.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGV_Set_CellMouseDown);
            this.dGV_Set.Leave += new System.EventHandler(this.dGV_Set_Leave);
            this.dGV_Set.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGV_Set_CellMouseEnter);
            this.dGV_Set.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGV_Set_CellEndEdit);
            this.dGV_Set.MouseLeave += new System.EventHandler(this.Obj_MouseLeave);
            this.dGV_Set.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dGV_Set_KeyDown);
            // 
            // txt_Dummy
            // 
            this.txt_Dummy.Location = new System.Drawing.Point(249, 172);
            this.txt_Dummy.Name = "txt_Dummy";
            this.txt_Dummy.Size = new System.Drawing.Size(41, 27);
            this.txt_Dummy.TabIndex = 32;
            this.txt_Dummy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_Dummy_KeyPress);
            // 
            // btn_Set
            // 
            this.btn_Set.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Set.BackColor = System.Drawing.Color.PeachPuff;
            this.btn_Set.Enabled = false;
            this.btn_Set.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btn_Set.Location = new System.Drawing.Point(824, 317);
            this.btn_Set.Name = "btn_Set";
            this.btn_Set.Size = new System.Drawing.Size(87, 40);
            this.btn_Set.TabIndex = 25;
            this.btn_Set.Text = "Set";
            this.btn_Set.UseVisualStyleBackColor = false;
            this.btn_Set.MouseLeave += new System.EventHandler(this.Obj_MouseLeave);
            this.btn_Set.Click += new System.EventHandler(this.btn_Set_Click);
            this.btn_Set.MouseEnter += new System.EventHandler(this.btn_Set_MouseEnter);
            // 
            // lst_COM_Port
            // 
            this.lst_COM_Port.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lst_COM_Port.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lst_COM_Port.FormattingEnabled = true;
            this.lst_COM_Port.ItemHeight = 20;
            this.lst_COM_Port.Location = new System.Drawing.Point(824, 34);
            this.lst_COM_Port.Name = "lst_COM_Port";
            this.lst_COM_Port.Size = new System.Drawing.Size(87, 264);
            this.lst_COM_Port.TabIndex = 1;
            this.lst_COM_Port.SelectedIndexChanged += new System.EventHandler(this.lst_COM_Port_SelectedIndexChanged);
            this.lst_COM_Port.MouseEnter += new System.EventHandler(this.lst_COM_Port_MouseEnter);
            this.lst_COM_Port.MouseLeave += new System.EventHandler(this.Obj_MouseLeave);
            // 
            // lbl_Base_List
            // 
            this.lbl_Base_List.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_Base_List.AutoSize = true;
            this.lbl_Base_List.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_Base_List.Location = new System.Drawing.Point(822, 11);
            this.lbl_Base_List.Name = "lbl_Base_List";
            this.lbl_Base_List.Size = new System.Drawing.Size(60, 20);
            this.lbl_Base_List.TabIndex = 0;
            this.lbl_Base_List.Text = "Port List";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(6, 360);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(443, 103);
            this.label3.TabIndex = 30;
            this.label3.Text = resources.GetString("label3.Text");
            this.label3.Click += new System.EventHandler(this.panel1_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.White;
            this.menuStrip1.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_File});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(932, 28);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnu_File
            // 
            this.mnu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Open,
            this.toolStripSeparator1,
            this.mnu_Save,
            this.toolStripSeparator3,
            this.mnu_SaveAs,
            this.toolStripSeparator2,
            this.mnu_Exit});
            this.mnu_File.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mnu_File.Name = "mnu_File";
            this.mnu_File.Size = new System.Drawing.Size(61, 24);
            this.mnu_File.Text = "File(&F)";
            // 
            // mnu_Open
            // 
            this.mnu_Open.Name = "mnu_Open";
            this.mnu_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnu_Open.ShowShortcutKeys = false;
            this.mnu_Open.Size = new System.Drawing.Size(140, 24);
            this.mnu_Open.Text = "Open(&O)";
            this.mnu_Open.Click += new System.EventHandler(this.mnu_Open_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(137, 6);
            // 
            // mnu_Save
            // 
            this.mnu_Save.Enabled = false;
            this.mnu_Save.Name = "mnu_Save";
            this.mnu_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnu_Save.ShowShortcutKeys = false;
            this.mnu_Save.Size = new System.Drawing.Size(140, 24);
            this.mnu_Save.Text = "Save(&S)";
            this.mnu_Save.Click += new System.EventHandler(this.mnu_Save_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(137, 6);
            // 
            // mnu_SaveAs
            // 
            this.mnu_SaveAs.Name = "mnu_SaveAs";
            this.mnu_SaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.mnu_SaveAs.ShowShortcutKeys = false;
            this.mnu_SaveAs.Size = new System.Drawing.Size(140, 24);
            this.mnu_SaveAs.Text = "Save As(&A)";
            this.mnu_SaveAs.Click += new System.EventHandler(this.mnu_SaveAs_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(137, 6);
            // 
            // mnu_Exit
            // 
            this.mnu_Exit.Name = "mnu_Exit";
            this.mnu_Exit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.mnu_Exit.ShowShortcutKeys = false;
            this.mnu_Exit.Size = new System.Drawing.Size(140, 24);
            this.mnu_Exit.Text = "Exit(&X)";
            this.mnu_Exit.Click += new System.EventHandler(this.mnu_Exit_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // tmr_Cur_Release
            // 
            this.tmr_Cur_Release.Interval = 1;
            this.tmr_Cur_Release.Tick += new System.EventHandler(this.tmr_Cur_Release_Tick);
            // 
            // lbl_File
            // 
            this.lbl_File.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_File.BackColor = System.Drawing.Color.White;
            this.lbl_File.Font = new System.Drawing.Font("メイリオ", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbl_File.Location = new System.Drawing.Point(282, 2);
            this.lbl_File.Name = "lbl_File";
            this.lbl_File.Size = new System.Drawing.Size(645, 24);
            this.lbl_File.TabIndex = 3;
            this.lbl_File.Text = "label1";
            this.lbl_File.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tmr_Port_Check
            // 
            this.tmr_Port_Check.Interval = 1000;
            this.tmr_Port_Check.Tick += new System.EventHandler(this.tmr_Port_Check_Tick);
            // 
            // mnu_Popup
            // 
            this.mnu_Popup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.popmnu_Clear});
            this.mnu_Popup.Name = "mnu_Popup";
            this.mnu_Popup.Size = new System.Drawing.Size(116, 26);
            this.mnu_Popup.MouseEnter += new System.EventHandler(this.mnu_Popup_MouseEnter);
            this.mnu_Popup.MouseLeave += new System.EventHandler(this.mnu_Popup_MouseLeave);
            // 
            // popmnu_Clear
            // 
            this.popmnu_Clear.Name = "popmnu_Clear";
            this.popmnu_Clear.Size = new System.Drawing.Size(115, 22);
            this.popmnu_Clear.Text = "Clear(&C)";
            this.popmnu_Clear.Click += new System.EventHandler(this.popmnu_Clear_Click);
            // 
            // Form_Set_Special
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(932, 527);
            this.Controls.Add(this.lbl_File);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Set_Special";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Tag = "948, 525";
            this.Text = "Environment Setting (Timer)";
            this.Load += new System.EventHandler(this.Form_Set_Special_Load);
            this.Shown += new System.EventHandler(this.Form_Set_Special_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Set_Special_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGV_Set)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.mnu_Popup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

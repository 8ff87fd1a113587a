/*
 * These xUnit tests run the whole WinForms program. Each test starts Form_Main, opens the settings
 * dialog from the File menu, and acts on its grid, menus and buttons. It then checks grid cells,
 * files on disk and any message shown. Steps that wait for a window or a state return false until
 * it is there, then act and return true. Every test first deletes the management file beside the
 * executable, so it starts without stored settings unless it writes that file itself. The main
 * field keeps the form so Dispose can close it after each test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Counter_VELRANIX_Ch4;
using Serial_Port;
using WinForm_Class_VELRANIX;
using Xunit;

namespace Counter.Tests
{
    /// <summary>
    /// The program as it joins itself: Form_Main, its File menu and the settings dialog, with the
    /// management file beside the executable.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Path of the management file that the program reads at start and rewrites after Open or
        /// Save As. It holds lines such as Setting_File=, Driver_Type=, Equipment= and Folder=.
        /// </summary>
        private static readonly string Manage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Counter_VELRANIX_Ch4_Manage.txt");
        /// <summary>
        /// Values the Ch 1 column shows when no file supplies them, in grid row order 0 to 10.
        /// </summary>
        private static readonly string[] Defaults = { "0", "On", "5", "60", "120", "1.0 s", "0.4 s", "03", "3", "UnLock", "0.0 s" };
        /// <summary>
        /// Key names for grid rows 0 to 10. Body pairs them with values by index, so this array and
        /// every values array must both stay eleven long and in the same order.
        /// </summary>
        private static readonly string[] Terms = { "Count pulse rate(R)", "Use all function(P)", "Count(n)", "Count pulse min(c)",
            "Count pulse max(C)", "Work reset timer(t)", "Rev. count timer(r)", "System set(d)", "Over/Short time(U)",
            "Operation lock(o)", "Trq. up ignore time(G)" };
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProgramTests");
        private Form_Main main;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. File.Delete
        /// does not throw when the file is absent.
        /// </summary>
        public ProgramTests()
        {
            File.Delete(Manage);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// main stays null when a test starts the program through Program.Main instead of Start, so
        /// only a form made by Start is closed here.
        /// </summary>
        public void Dispose()
        {
            if (main != null)
            {
                main.Close();
                main.Dispose();
            }
            File.Delete(Manage);
        }

        private void Start()
        {
            main = new Form_Main();
            main.Show();
            UI.Pump(100);
        }

        /// <summary>Opens the settings dialog from the File menu and runs the steps on it.</summary>
        private void Settings(params Func<Form_Set_Special, bool>[] steps)
        {
            // Each step is wrapped so it first looks up the open Form_Set_Special. It returns
            // false while the dialog is missing or hidden, and only then runs the step, whose own
            // result decides.
            UI.Modal(() => UI.Get<ToolStripMenuItem>(main, "mnu_Setting").PerformClick(),
                steps.Select(s => (Func<bool>)(() =>
                {
                    Form_Set_Special d = (Form_Set_Special)UI.Open("Form_Set_Special");
                    return d != null && d.Visible && s(d);
                })).ToArray());
        }

        /// <summary>Runs an action that opens a nested dialog after the current step returns.</summary>
        private static bool Later(Control c, Action a)
        {
            // BeginInvoke queues the action on the control's thread, so this step returns true
            // before the nested dialog blocks. The next step can then answer that dialog.
            c.BeginInvoke(new MethodInvoker(a));
            return true;
        }

        private static DataGridView Grid(Form_Set_Special d)
        {
            return UI.Get<DataGridView>(d, "dGV_Set");
        }

        private static string Cell(Form_Set_Special d, int col, int row)
        {
            // Convert.ToString turns a null cell value into an empty string, so blank and
            // never-set cells both compare equal to "".
            return Convert.ToString(Grid(d)[col, row].Value);
        }

        private static void End_Edit(Form_Set_Special d, int col, int row, string value)
        {
            // Setting Value in code does not raise CellEndEdit, so the protected OnCellEndEdit is
            // raised to run the dialog's checks as if a user had finished typing.
            Grid(d)[col, row].Value = value;
            UI.Raise(Grid(d), "OnCellEndEdit", new DataGridViewCellEventArgs(col, row));
        }

        private static DataGridViewCellMouseEventArgs Mouse_Args(int col, int row, MouseButtons button)
        {
            // A single click at cell point (5, 5). Row -1 stands for the column header.
            return new DataGridViewCellMouseEventArgs(col, row, 5, 5, new MouseEventArgs(button, 1, 5, 5, 0));
        }

        private static void Click(Form_Set_Special d, int col, int row)
        {
            UI.Raise(Grid(d), "OnCellMouseClick", Mouse_Args(col, row, MouseButtons.Left));
        }

        private static void Header_Click(Form_Set_Special d, int col)
        {
            UI.Raise(Grid(d), "OnColumnHeaderMouseClick", Mouse_Args(col, -1, MouseButtons.Left));
        }

        private static string Body(string[] values)
        {
            // For example, with Defaults the first line is "Count pulse rate(R)=0". Every line,
            // including the last, ends in CRLF.
            return string.Join("\r\n", Terms.Select((t, i) => t + "=" + values[i])) + "\r\n";
        }

        private static string Settings_Text(string ch, string[] values)
        {
            // Produces a block such as "// Ch 1 Setting Information" followed by the eleven key
            // lines, which is the layout a save is expected to write.
            return "// " + ch + " Setting Information\r\n" + Body(values);
        }

        [Fact]
        public void Start_Opens_The_Main_Window_With_Four_Channel_Panels()
        {
            // Program.Main is not public, so it is reached by reflection and run exactly as at
            // launch.
            MethodInfo start = typeof(Form_Main).Assembly.GetType("Counter_VELRANIX_Ch4.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            string warning = null;
            UI.Modal(() => start.Invoke(null, null), () =>
            {
                warning = UI.Answer_Message();
                Form_Main frm = (Form_Main)UI.Open("Form_Main");
                if (frm == null || !frm.Visible)
                {
                    return false;
                }
                ComPortControl[] panels = frm.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ComPortControl>()).ToArray();
                Assert.Equal(new[] { "Ch 1", "Ch 2", "Ch 3", "Ch 4" }, panels.Select(p => UI.Get<Label>(p, "lbl_Connect_Header").Text));
                Assert.All(panels, p => Assert.True(p.Visible));
                // A panel's guide message shows in the main window's status bar.
                UI.Raise(UI.Get<ComboBox>(panels[2], "cmb_Port"), "OnMouseEnter", EventArgs.Empty);
                Assert.Equal("Select COM port.", UI.Get<ToolStripStatusLabel>(frm, "stb_Guide_Msg").Text);
                frm.Close();
                return true;
            });
            // No message box may appear at launch.
            Assert.Null(warning);
        }

        [Fact]
        public void Settings_Dialog_Follows_Equipment_And_Fills_Ch1_Defaults()
        {
            Start();
            Settings(d =>
            {
                Assert.Equal("Environment Setting    (Driver)", d.Text);
                Assert.Equal("Setting channel list for Driver", UI.Get<GroupBox>(d, "groupBox1").Text);
                // Column 2 holds Ch 1 and column 4 holds Ch 2. With no management file, only Ch 1
                // is filled.
                Assert.Equal(Defaults, Enumerable.Range(0, 11).Select(r => Cell(d, 2, r)));
                Assert.All(Enumerable.Range(0, 11), r => Assert.Equal("", Cell(d, 4, r)));
                Assert.StartsWith("How to use", UI.Get<Label>(d, "label3").Text);
                Assert.Equal("", d.lbl_File.Text);
                d.Close();
                return true;
            });
            // Opening and closing the dialog without Open or Save does not create the management
            // file.
            Assert.False(File.Exists(Manage));
        }

        [Fact]
        public void Grid_End_Edit_Keeps_Only_Valid_Values()
        {
            Start();
            Settings(d =>
            {
                // Each case is (row, typed text, expected cell); an expected "" means the entry is
                // refused and cleared. For example, row 5 takes "1.23" as "1.2 s", row 7 keeps
                // "13" but clears "14", and row 10 keeps "9.9" but clears "10".
                var cases = new[] {
                    (0, "10", "10"), (0, "7", ""), (1, "off", "Off"), (1, "yes", ""), (2, "99", "99"), (2, "0", ""),
                    (3, "9999", "9999"), (3, "10000", ""), (4, "abc", ""), (5, "1.23", "1.2 s"), (5, "4", ""),
                    (6, "1.0 s", "1.0 s"), (6, "0.05", ""), (7, "13", "13"), (7, "14", ""), (7, "42", ""),
                    (8, "3", "3"), (8, "4", ""), (9, "lock", "Lock"), (9, "open", ""), (10, "9.9", "9.9 s"), (10, "10", "") };
                foreach (var c in cases)
                {
                    End_Edit(d, 4, c.Item1, c.Item2);
                    // The failure text names the row, the input and the value the cell ended up
                    // with.
                    Assert.True(c.Item3 == Cell(d, 4, c.Item1), string.Format("row {0} '{1}' gave '{2}'", c.Item1, c.Item2, Cell(d, 4, c.Item1)));
                }
                d.Close();
                return true;
            });
        }

        [Fact]
        public void Grid_Clicks_Cycle_Delete_Key_And_Popup_Clear()
        {
            Start();
            Settings(d =>
            {
                // Ch 2 starts blank, so a left click on row 1 steps blank → On → Off → blank, and
                // on row 9 blank → UnLock → Lock → blank.
                foreach (string expected in new[] { "On", "Off", "" })
                {
                    Click(d, 4, 1);
                    Assert.Equal(expected, Cell(d, 4, 1));
                }
                foreach (string expected in new[] { "UnLock", "Lock", "" })
                {
                    Click(d, 6, 9);
                    Assert.Equal(expected, Cell(d, 6, 9));
                }
                // Delete clears the cell picked with a left click.
                Click(d, 2, 2);
                UI.Raise(Grid(d), "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal("", Cell(d, 2, 2));
                // Delete clears only the picked cell; the row below keeps its default.
                Assert.Equal("60", Cell(d, 2, 3));
                // Right click on a channel header, then Clear empties that column.
                // Mono's OnCellMouseClick cannot take a header row, so the grid's handler is called.
                UI.Call(d, "dGV_Set_CellMouseClick", Grid(d), Mouse_Args(2, -1, MouseButtons.Right));
                UI.Get<ToolStripMenuItem>(d, "popmnu_Clear").PerformClick();
                // The popup is closed explicitly, since performing its item in code does not close
                // it.
                UI.Get<ContextMenuStrip>(d, "mnu_Popup").Close();
                Assert.All(Enumerable.Range(0, 11), r => Assert.Equal("", Cell(d, 2, r)));
                d.Close();
                return true;
            });
        }

        [Fact]
        public void Open_Reads_A_Shift_JIS_File_Into_Its_Channel_And_Keeps_The_Encoding()
        {
            string file = Path.Combine(folder, "model_sjis.txt");
            // Raw values as stored in the file. The grid adds units and drops the leading zero of
            // "02" in row 8.
            string[] ch2 = { "10", "Off", "7", "50", "150", "2.0", "0.5", "12", "02", "Lock", "1.5" };
            // Shift_JIS text with a non-ASCII header that names Ch 2 and an extra memo line. The
            // memo key is not among Terms, and only the "Ch 2" in the header selects the column.
            File.WriteAllText(file, "// Ch 2 設定情報（パルス）\r\nメモ=組立ライン用カウンタの設定値です\r\n" + Body(ch2),
                Encoding.GetEncoding("shift_jis"));
            Start();
            Settings(
                d => Later(d, () => UI.Get<ToolStripMenuItem>(d, "mnu_Open").PerformClick()),
                d => UI.Answer_File_Dialog(file),
                d =>
                {
                    // The step waits until Form_Main reports the chosen file as its setting file.
                    if (main.Setting_File != file)
                    {
                        return false;
                    }
                    Assert.Equal(new[] { "10", "Off", "7", "50", "150", "2.0 s", "0.5 s", "12", "2", "Lock", "1.5 s" },
                        Enumerable.Range(0, 11).Select(r => Cell(d, 4, r)));
                    // Ch 1 is not in the file, so it takes the defaults.
                    Assert.Equal(Defaults, Enumerable.Range(0, 11).Select(r => Cell(d, 2, r)));
                    Assert.Equal(file, d.lbl_File.Text);
                    // The dialog keeps the encoding it detected, so a later save can write in that
                    // same encoding.
                    Assert.Equal("shift_jis", UI.Get<Encoding>(d, "enc").WebName);
                    d.Close();
                    return true;
                });
            // A successful Open records the file's path in the management file.
            Assert.Contains("Setting_File=" + file, File.ReadAllLines(Manage));
        }

        [Fact]
        public void Save_Writes_Every_Channel_Back_In_The_Files_Encoding()
        {
            string file = Path.Combine(folder, "model_utf8.txt");
            string[] ch1 = { "5", "On", "5", "60", "120", "1.0", "0.4", "03", "3", "UnLock", "0.0" };
            // UTF-8 without a byte order mark.
            File.WriteAllText(file, "// Ch 1 設定情報\r\nメモ=組立ライン用カウンタの設定値です\r\n" + Body(ch1), new UTF8Encoding(false));
            // Seeding the management file makes the program load this file as soon as the dialog
            // opens.
            File.WriteAllLines(Manage, new[] { "Setting_File=" + file });
            Start();
            Settings(d =>
            {
                End_Edit(d, 2, 2, "8");
                UI.Get<ToolStripMenuItem>(d, "mnu_Save").PerformClick();
                d.Close();
                return true;
            });
            byte[] bytes = File.ReadAllBytes(file);
            // 0xEF is the first byte of the UTF-8 byte order mark, so the save must keep the file
            // without one.
            Assert.NotEqual(0xEF, bytes[0]);
            ch1[2] = "8";
            string[] empty = Enumerable.Repeat("", 11).ToArray();
            // A save writes all four channel blocks in order. Empty channels get bare "key="
            // lines, and the header is rewritten in the English form while the memo line is
            // dropped.
            string expected = Settings_Text("Ch 1", ch1) + Settings_Text("Ch 2", empty) + Settings_Text("Ch 3", empty) + Settings_Text("Ch 4", empty);
            // Line endings are normalised so the comparison checks content only.
            Assert.Equal(expected.Replace("\r\n", "\n"), Encoding.UTF8.GetString(bytes).Replace("\r\n", "\n"));
        }

        [Fact]
        public void Management_File_Is_Read_At_Start_And_Saved_After_Save_As()
        {
            string first = Path.Combine(folder, "timer_1.txt");
            string second = Path.Combine(folder, "timer_2.txt");
            File.WriteAllText(first, Settings_Text("Ch 1", new[] { "0", "On", "5", "0.40", "1.20", "1.0", "0.4", "03", "3", "UnLock", "0.0" }));
            File.WriteAllLines(Manage, new[] { "Setting_File=" + first, "Driver_Type=Timer", "Equipment=I/O Interface", "Folder=" + folder });
            Start();
            // With Driver_Type=Timer the first panel shows channelNoALabel.
            Assert.True(UI.Get<Label>(UI.Get<ComPortControl[]>(main, "Ch_Panel")[0], "channelNoALabel").Visible);
            Settings(
                d =>
                {
                    Assert.Equal("Environment Setting    (I/O Interface)", d.Text);
                    Assert.Equal(first, d.lbl_File.Text);
                    // A loaded value is shown as stored. An edited one is formatted to two
                    // decimals with " s", so "0.5" becomes "0.50 s".
                    Assert.Equal("1.20", Cell(d, 2, 4));
                    // Timer drivers take seconds for the count min/max rows.
                    End_Edit(d, 2, 3, "0.5");
                    Assert.Equal("0.50 s", Cell(d, 2, 3));
                    return Later(d, () => UI.Get<ToolStripMenuItem>(d, "mnu_SaveAs").PerformClick());
                },
                d => UI.Answer_File_Dialog(second),
                d =>
                {
                    if (main.Setting_File != second)
                    {
                        return false;
                    }
                    d.Close();
                    return true;
                });
            // The unit is dropped when saving, leaving "0.50".
            Assert.Contains("Count pulse min(c)=0.50", File.ReadAllLines(second));
            main.Close();
            main.Dispose();
            // A fresh Form_Main must take the path Save As recorded, plus the driver type and
            // folder from the management file.
            Start();
            Assert.Equal(second, main.Setting_File);
            Assert.Equal("Timer", main.Setting_Driver_Type);
            Assert.Equal(folder, UI.Get<string>(main, "Folder"));
        }

        [Fact]
        public void Set_Checks_Min_Max_And_Marks_X_When_The_Port_Cannot_Open()
        {
            Start();
            string message = null;
            Settings(
                d =>
                {
                    // 130 as the count pulse minimum exceeds the maximum of 120 in row 4, so Set
                    // must refuse channel 1.
                    End_Edit(d, 2, 3, "130");
                    Header_Click(d, 2);
                    ListBox ports = UI.Get<ListBox>(d, "lst_COM_Port");
                    ports.Items.Add("COM9");
                    ports.SelectedIndex = 0;
                    return Later(d, () => UI.Get<Button>(d, "btn_Set").PerformClick());
                },
                d => (message = UI.Answer_Message()) != null,
                d =>
                {
                    Assert.Equal("The setting of channel 1 is insufficient.", message);
                    // The refused channel's first cell is shaded.
                    Assert.Equal(Color.PeachPuff, Grid(d)[2, 0].Style.BackColor);
                    End_Edit(d, 2, 3, "60");
                    Header_Click(d, 2);
                    ListBox ports = UI.Get<ListBox>(d, "lst_COM_Port");
                    // The failed Set may have emptied the port list, so COM9 is added again if
                    // needed.
                    if (ports.Items.Count == 0)
                    {
                        ports.Items.Add("COM9");
                    }
                    ports.SelectedIndex = 0;
                    UI.Get<Button>(d, "btn_Set").PerformClick();
                    // Column 3 reports channel 1; "X" marks that the port could not be opened, and
                    // the port list stays usable.
                    Assert.Equal("X", Cell(d, 3, 0));
                    Assert.True(ports.Enabled);
                    // In Driver mode a wrong reply marks the row of the command sent, Count(n) for Sn.
                    Array io = UI.Get<Array>(d, "IO_Manage");
                    object port = io.GetValue(0);
                    UI.Set(port, "Ignore_Flag", false);
                    UI.Set(port, "send_p", 2);
                    UI.Set(port, "send_msg", "Sn:05");
                    // The changed element is written back, since GetValue returns a boxed copy
                    // when the elements are value types.
                    io.SetValue(port, 0);
                    // The reply "An:09" does not match the "Sn:05" command sent. With send_p 2 the
                    // "NG" goes to row 2, and row 1 stays blank.
                    UI.Call(UI.Get<Serial>(port, "sr_port"), "Receive_Message", "An:09");
                    UI.Pump(50);
                    Assert.Equal("NG", Cell(d, 3, 2));
                    Assert.Equal("", Cell(d, 3, 1));
                    d.Close();
                    return true;
                });
        }

        [Fact]
        public void Dropped_Port_Closes_The_Panel_And_Warns()
        {
            Start();
            ComPortControl panel = UI.Get<ComPortControl[]>(main, "Ch_Panel")[1];
            string message = null;
            UI.Modal(() =>
            {
                // Panel 1 is Ch 2. The message must name COM3, and the panel's button must return
                // to "Connect".
                UI.Call(UI.Get<Serial>(panel, "sr_Port"), "Abort_Message", "COM3");
                UI.Pump(1000);
            }, () => (message = UI.Answer_Message()) != null);
            Assert.Contains("COM3", message);
            Assert.Equal("Connect", UI.Get<Button>(panel, "btn_Open").Text);
        }
    }
}

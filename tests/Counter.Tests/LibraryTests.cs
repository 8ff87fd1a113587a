/*
 * Runs xUnit tests of the Serial class and of one ComPortControl hosted in a shown form. Private
 * fields and methods of the control are reached by name through helper calls. Receive feeds device
 * lines into the control's own sr_Port, in order, so each test drives the control as if replies
 * had arrived. Each test then checks labels, lamp Tags, the received list, the host events it
 * raised and the CSV log written under a temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Serial_Port;
using WinForm_Class_VELRANIX;
using Xunit;

namespace Counter.Tests
{
    /// <summary>
    /// Assumes no port named COM99 exists. Opening fails, the status stays Close, and Send refuses
    /// to transmit.
    /// </summary>
    public class SerialTests
    {
        [Fact]
        public void Port_That_Cannot_Open_Stays_Closed_And_Sends_Nothing()
        {
            Serial sr = new Serial();
            Assert.False(sr.Open_Proc("COM99", 38400, Serial.PARITY.None));
            Assert.Equal(Serial.STATUS.Close, sr.Status);
            Assert.False(sr.Send("INIT"));
        }
    }

    /// <summary>
    /// One ComPortControl shown in a form, as a host uses it. Received lines are raised through
    /// the control's own Serial object.
    /// </summary>
    public class ComPortControlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own form, control and
        /// event lists.
        /// </summary>
        private readonly Form host = new Form();
        private readonly ComPortControl ctl = new ComPortControl(ComPortControl.Model_VER.NORMAL, "Ch 1");
        /// <summary>
        /// Collect, in the order raised, the texts of the control's GuideMessage, SendMessage and
        /// IgnoreDetected events.
        /// </summary>
        private readonly List<string> guide = new List<string>();
        private readonly List<string> sent = new List<string>();
        private readonly List<string> ignored = new List<string>();
        /// <summary>
        /// One fixed folder shared by every test run. The constructor empties it so that old CSV
        /// rows cannot change line counts.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ComPortControlTests");

        public ComPortControlTests()
        {
            // Deleted recursively, then recreated empty.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            ctl.GuideMessage += (s, m) => guide.Add(m);
            ctl.SendMessage += (s, m) => sent.Add(m);
            ctl.IgnoreDetected += (s, p) => ignored.Add(p);
            // The CSV log files are written here, where Csv_File looks for them.
            ctl.SetFolder = folder;
            ctl.Driver_Type = "Pulse";
            host.ClientSize = new Size(640, 270);
            host.Controls.Add(ctl);
            // Showing the form raises the control's Load event, which the later tests depend on.
            host.Show();
            UI.Pump(100);
        }

        public void Dispose()
        {
            // Disposing the host also disposes ctl, its child control.
            host.Close();
            host.Dispose();
        }

        /// <summary>
        /// Reads a private member of the control by name.
        /// </summary>
        private T Field<T>(string name)
        {
            return UI.Get<T>(ctl, name);
        }

        private void Receive(params string[] lines)
        {
            Serial sr = Field<Serial>("sr_Port");
            foreach (string line in lines)
            {
                UI.Call(sr, "Receive_Message", line);
            }
            UI.Pump(50);
        }

        /// <summary>
        /// The log name is the prefix passed to SaveFile_Open_Close plus today's date in yyyy_MM_dd
        /// form.
        /// </summary>
        private string Csv_File()
        {
            return Path.Combine(folder, string.Format("COM1_{0:yyyy_MM_dd}.csv", DateTime.Today));
        }

        [Fact]
        public void Port_List_Refresh_Without_Ports_Leaves_Connect_Disabled()
        {
            // The header carries the caption given to the constructor. With no ports listed,
            // Connect stays disabled as New_Button creates it, and the rate box starts on the
            // first of its five entries.
            Assert.Equal("Ch 1", Field<Label>("lbl_Connect_Header").Text);
            Assert.Empty(Field<ComboBox>("cmb_Port").Items);
            Assert.False(Field<Button>("btn_Open").Enabled);
            Assert.Equal("Connect", Field<Button>("btn_Open").Text);
            Assert.Equal(5, Field<ComboBox>("cmb_Rate").Items.Count);
            Assert.Equal("±0%", Field<ComboBox>("cmb_Rate").Text);
        }

        [Fact]
        public void Panels_Switch_Resize_And_Guide_The_Host()
        {
            Panel connect = Field<Panel>("pnl_Connect");
            Panel data = Field<Panel>("pnl_Data");
            Assert.True(connect.Visible);
            // The panels slide on a timer, so the test waits before checking that the chosen panel
            // has settled at Left 1.
            Field<ToolStripLabel>("tsl_Data").PerformClick();
            UI.Pump(300);
            Assert.True(data.Visible);
            Assert.False(connect.Visible);
            Assert.Equal(1, data.Left);
            Field<ToolStripLabel>("tsl_Connect").PerformClick();
            UI.Pump(300);
            Assert.True(connect.Visible);
            Assert.Equal(1, connect.Left);

            ctl.Size = new Size(840, 300);
            UI.Pump(50);
            PictureBox work = Field<PictureBox>("pic_Work");
            // Expected lamp spacing. For example, if data.Width were 770 with pic_Work at Left 20
            // and Width 60, then sa = (770 - 40 - 60) / 4 = 167, and pic_Reset is expected at 20 +
            // 668 = 688.
            int sa = (data.Width - work.Left * 2 - work.Width) / 4;
            // pnl_Base is anchored on all four sides, so it grows with the control: 840 minus the
            // 68-pixel tool strip gives 772.
            Assert.Equal(840 - Field<ToolStrip>("toolStrip1").Width, Field<Panel>("pnl_Base").Width);
            Assert.Equal(work.Left + sa * 4, Field<PictureBox>("pic_Reset").Left);

            // Entering the port box sends its guide text to the host, and leaving it sends an
            // empty string.
            UI.Raise(Field<ComboBox>("cmb_Port"), "OnMouseEnter", EventArgs.Empty);
            Assert.Equal("Select COM port.", guide[guide.Count - 1]);
            UI.Raise(Field<ComboBox>("cmb_Port"), "OnMouseLeave", EventArgs.Empty);
            Assert.Equal("", guide[guide.Count - 1]);
        }

        [Fact]
        public void Setting_Replies_Show_In_Labels_And_Lamps()
        {
            // TYPE comes first because earlier lines are ignored. The asserts show the mappings:
            // At, Ar and AG are in tenths of a second (10 becomes "1.0 s"), Ac and AC join as
            // "60/120", Ad shows as two digits, AR:10 selects "±10%", and AP:0 and Ao:0 show "On"
            // and "UnLock".
            Receive("TYPE:Pulse", "AP:0", "An:5", "Ac:60", "AC:120", "At:10", "Ar:4", "Ad:3", "AU:3", "Ao:0",
                "AG:5", "AR:10", "W:1", "L:1", "Lv:0", "T", "Over");
            Assert.Equal("On", Field<Label>("lbl_System_Use").Text);
            Assert.Equal("5", Field<Label>("lbl_Base_Count").Text);
            Assert.Equal("5", Field<Label>("lbl_Base_No").Text);
            Assert.Equal("60/120", Field<Label>("lbl_Count_Timer").Text);
            Assert.Equal("1.0 s", Field<Label>("lbl_Work_Reset").Text);
            Assert.Equal("0.4 s", Field<Label>("lbl_REV_Timer").Text);
            Assert.Equal("03", Field<Label>("lbl_System_Set").Text);
            Assert.Equal("3", Field<Label>("lbl_Over_Short").Text);
            Assert.Equal("UnLock", Field<Label>("lbl_Ope_Lock").Text);
            Assert.Equal("0.5 s", Field<Label>("lbl_Ignore_Time").Text);
            Assert.Equal("±10%", Field<ComboBox>("cmb_Rate").Text);
            // Lamp states are kept in Tag, which pic_LED_Paint reads. "T" turns the torque lamp
            // red and "Over" turns the count-reset lamp red.
            Assert.Equal("Exist", Field<PictureBox>("pic_Work").Tag);
            Assert.Equal("Green", Field<PictureBox>("pic_Lever").Tag);
            Assert.Equal("Exist", Field<PictureBox>("pic_Lever_Ope").Tag);
            Assert.Equal("Red", Field<PictureBox>("pic_Torque").Tag);
            Assert.Equal("Red", Field<PictureBox>("pic_Reset_Count").Tag);
            // The torque lamp goes back to gray through tmr_Torque.
            UI.Pump(700);
            Assert.Equal("Gray", Field<PictureBox>("pic_Torque").Tag);

            // Sends the opposite values. "R" lights the reset lamp yellow, and "SL" grays the
            // count-reset lamp without being added to the list.
            Receive("AP:1", "Ao:1", "W:0", "L:0", "Lv:1", "R", "SL");
            Assert.Equal("Off", Field<Label>("lbl_System_Use").Text);
            Assert.Equal("Lock", Field<Label>("lbl_Ope_Lock").Text);
            Assert.Equal("Non_Exist", Field<PictureBox>("pic_Work").Tag);
            Assert.Equal("Gray", Field<PictureBox>("pic_Lever").Tag);
            Assert.Equal("Non_Exist", Field<PictureBox>("pic_Lever_Ope").Tag);
            Assert.Equal("Yellow", Field<PictureBox>("pic_Reset").Tag);
            Assert.Equal("Gray", Field<PictureBox>("pic_Reset_Count").Tag);
            Assert.DoesNotContain("SL", Field<ListBox>("lst_Rcv_Msg").Items.Cast<string>());
        }

        [Fact]
        public void Pass_And_Fail_Results_Are_Logged_To_The_Days_Csv()
        {
            // Opens today's log with the COM1_ prefix and a header row.
            Assert.True((bool)UI.Call(ctl, "SaveFile_Open_Close", true, "COM1_"));
            // A D line carries count and time and is logged as OK with its number. An E line shows
            // "Fail" in red and is logged as NG with an empty number. The count label keeps 12
            // from the D line.
            Receive("TYPE:Pulse", "D:12,350", "E:3,400");
            Assert.Equal("Fail", Field<Label>("lbl_Result").Text);
            Assert.Equal(Color.Red, Field<Label>("lbl_Result").BackColor);
            Assert.Equal("12", Field<Label>("lbl_Count").Text);
            Assert.Equal("400", Field<Label>("lbl_Time").Text);
            string[] lines = File.ReadAllLines(Csv_File());
            Assert.Equal("Date Time,No,Judge,Act. Time(ms)", lines[0]);
            Assert.EndsWith(",12,OK,350", lines[1]);
            Assert.EndsWith(",,NG,400", lines[2]);
            // A time that is not a number is shown and logged as it came.
            Receive("E:4,---");
            Assert.Equal("---", Field<Label>("lbl_Time").Text);
            Assert.EndsWith(",,NG,---", File.ReadAllLines(Csv_File())[3]);

            // Reopening a file with rows adds one blank separator line; closing stops logging.
            Assert.True((bool)UI.Call(ctl, "SaveFile_Open_Close", true, "COM1_"));
            Assert.Equal("", File.ReadAllLines(Csv_File())[4]);
            // Closing the port also ends logging. The label still updates, but the file stays at
            // five lines: the header, three rows and the blank line.
            ctl.Serial_Close();
            Receive("D:13,360");
            Assert.Equal("13", Field<Label>("lbl_Count").Text);
            Assert.Equal(5, File.ReadAllLines(Csv_File()).Length);
        }

        [Fact]
        public void Lines_Before_Type_Are_Ignored_Once_And_The_List_Keeps_100()
        {
            // Both lines come before any TYPE line: one IgnoreDetected event is raised, and
            // nothing is shown or listed.
            Receive("AP:0", "An:5");
            Assert.Single(ignored);
            Assert.Equal("", Field<Label>("lbl_System_Use").Text);
            Assert.Empty(Field<ListBox>("lst_Rcv_Msg").Items);

            Receive("TYPE:Pulse");
            // Feeds 105 lines, Em:0 to Em:104. The list keeps 100 with the newest last, and
            // nothing after TYPE counts as ignored.
            for (int i = 0; i < 105; i++)
            {
                Receive("Em:" + i);
            }
            ListBox list = Field<ListBox>("lst_Rcv_Msg");
            Assert.Equal(100, list.Items.Count);
            Assert.Equal("Em:104", list.Items[99]);
            Assert.Single(ignored);
        }

        [Fact]
        public void Commands_Go_To_The_Host_Without_Open_Port_A_Count_Needs_Its_Number_And_Clear_Empties_The_List()
        {
            // A click on the count-reset lamp hands "SL" to the host even though no port is open.
            UI.Raise(Field<PictureBox>("pic_Reset_Count"), "OnClick", EventArgs.Empty);
            Assert.Equal(new[] { "SL" }, sent);
            // A lever release without a base number asks for it again.
            Receive("TYPE:Pulse");
            // With the base number emptied, a lever release (L:0) asks for it again with "Qn".
            Field<Label>("lbl_Base_No").Text = "";
            Receive("L:0");
            Assert.Equal(new[] { "SL", "Qn" }, sent);
            Field<Button>("btn_Clear").PerformClick();
            Assert.Empty(Field<ListBox>("lst_Rcv_Msg").Items);

            // With the port open, Send is offered for a count command only with a number.
            Serial sr = Field<Serial>("sr_Port");
            // The status is set to Open directly so that Send can be enabled without hardware, and
            // it is set back to Close at the end of the test.
            UI.Set(sr, "status", Serial.STATUS.Open);
            ComboBox box = Field<ComboBox>("cmb_Command");
            Button send = Field<Button>("btn_Send");
            // A count command with digits enables Send and is stored padded to three digits
            // ("Sc:7" becomes "Sc:007"). An empty or non-numeric number disables Send.
            box.Text = "Sc:7";
            Assert.True(send.Enabled);
            Assert.Equal("Sc:007", Field<string>("Set_Command"));
            box.Text = "Sc:";
            Assert.False(send.Enabled);
            box.Text = "Sc:7x";
            Assert.False(send.Enabled);
            UI.Set(sr, "status", Serial.STATUS.Close);
        }
    }
}

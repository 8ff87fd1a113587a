/*
 * Handles the receive side of a serial-port control and the control's own drawing and layout.
 * Incoming lines are queued on the port's event and drained on the UI thread. There a "TYPE:"
 * handshake gates all other traffic, and each "key:value" reply updates labels and LED picture
 * boxes, appends pass, fail or reverse rows to a dated CSV file, and clears the matching entry in
 * the pending Send_Command queue so the next command goes out. Label hover and click handlers
 * build configuration commands into cmb_Command. Paint and resize handlers draw each LED from its
 * Tag string, lay out the panels and scale the result font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
namespace WinForm_Class_VELRANIX
{
    public partial class ComPortControl : UserControl
    {
        #region Event
        /// <summary>
        /// Acts only while the port is open. The label is identified by comparing its Tag with the
        /// Tags of lbl_System_Use and lbl_Ope_Lock. For those two toggles the hint names the
        /// opposite of the state shown, which is the message a click would send; every other label
        /// gets the generic configuration hint. The hand cursor is also set only while the port is
        /// open.
        /// </summary>
        private void lbl_MouseEnter(object sender, System.EventArgs e)
        {
            if (this.sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                Label lbl = (Label)sender;
                string tag = lbl.Tag.ToString();
                if (tag == this.lbl_System_Use.Tag.ToString())
                {
                    if (lbl.Text == "On")
                    {
                        this.Guide_Message("Send the \"Not use all function\" message on click.");
                    }
                    else
                    {
                        this.Guide_Message("Send the \"Use all function\" message on click.");
                    }
                }
                else if (tag == this.lbl_Ope_Lock.Tag.ToString())
                {
                    if (lbl.Text == "Lock")
                    {
                        this.Guide_Message("Send the \"Operation unlock\" message on click.");
                    }
                    else
                    {
                        this.Guide_Message("Send the \"Operation lock\" message on click.");
                    }
                }
                else
                {
                    this.Guide_Message("Select the configuration command on click. Please add the parameters.");
                }
                this.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Runs whatever the port state, so the hint and cursor are always reset even if MouseEnter
        /// did nothing.
        /// </summary>
        private void lbl_MouseLeave(object sender, System.EventArgs e)
        {
            this.Guide_Message("");
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The highlight moves to the clicked label even when the port is closed: every label in
        /// lbl_Array is reset to white first, so at most one stays PeachPuff. The command text and
        /// the Send button change only while the port is open.
        /// </summary>
        private void lbl_Other_Click(object sender, System.EventArgs e)
        {
            Label lbl = (Label)sender;
            string tag = lbl.Tag.ToString();
            string txt = lbl.Text.Trim();
            for (int i = 0; i < this.lbl_Array.Length; i++)
            {
                this.lbl_Array[i].BackColor = Color.White;
            }
            lbl.BackColor = Color.PeachPuff;
            if (this.sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                switch (lbl.Name)
                {
                    case "lbl_Base_Count":
                        // The label's Tag holds the command prefix, and the displayed value is
                        // appended, so the text reads prefix plus value.
                        cmb_Command.Text = lbl.Tag.ToString() + txt;
                        break;
                    case "lbl_Count_Timer":
                        // The label reads "first/second", with an "s" unit in Timer mode. For
                        // example, "1.50 s/3.00 s" becomes "1.50 /3.00" after the replace and
                        // trim, then splits into "1.50 " and "3.00". A count-mode "5/10" splits
                        // into "5" and "10".
                        string work = txt.Replace("s", "").Trim();
                        string[] Work_Timer = work.Split('/');
                        // In Timer mode both halves are normalised to two decimals with
                        // float.Parse, which uses the current culture's number format.
                        if (driver_type == "Timer")
                        {
                            Work_Timer[0] = string.Format("{0:0.00}", float.Parse(Work_Timer[0]));
                            Work_Timer[1] = string.Format("{0:0.00}", float.Parse(Work_Timer[1]));
                        }
                        // Repeated clicks alternate between the two halves. With "5/10", the first
                        // click gives "Sc:5". A second click finds "Sc:" in the box and gives
                        // "SC:10". A third click finds no "Sc:" in "SC:10", because the search is
                        // case-sensitive, so it returns to "Sc:5".
                        if (cmb_Command.Text.IndexOf("Sc:", 0) >= 0)
                        {
                            this.cmb_Command.Text = "SC:" + Work_Timer[1].Trim();
                        }
                        else
                        {
                            this.cmb_Command.Text = "Sc:" + Work_Timer[0].Trim();
                        }
                        break;
                    case "lbl_Work_Reset":
                    case "lbl_REV_Timer":
                        // The time labels show tenths with an " s" suffix, such as "2.5 s", so the
                        // unit is stripped and "2.5" is appended to the Tag prefix.
                        cmb_Command.Text = lbl.Tag.ToString() + txt.Replace("s", "").Trim();
                        break;
                    case "lbl_System_Set":
                    case "lbl_Over_Short":
                        cmb_Command.Text = lbl.Tag.ToString() + txt;
                        break;
                    case "lbl_Ignore_Time":
                        cmb_Command.Text = lbl.Tag.ToString() + txt.Replace("s", "").Trim();
                        break;
                }
                // Send is enabled and tinted only after a command has been composed. Focus goes to
                // the combo box so the user can add parameters before sending.
                this.btn_Send.Enabled = true;
                this.btn_Send.BackColor = Color.SandyBrown;
                this.cmb_Command.Focus();
            }
        }

        #endregion
        #region Method

        #region SerialPort Abort event


        /// <summary>
        /// Forwards the port's abort notice, with its port name, to Abort_Message.
        /// </summary>
        void sr_Port_Aborted(object sender, string portname)
        {
            this.Abort_Message(portname);
        }

        #endregion




        #region SerialPort Receive event
        /// <summary>
        /// Adds the line to the shared rcv_Msg list, then posts Message_String to the control's
        /// thread with BeginInvoke, so this handler returns without waiting for the UI.
        /// Message_String drains the whole list, so a later posted call may find it already empty;
        /// the message argument is not read there.
        /// </summary>
        void sr_Port_ReceiveMessage(object sender, string message)
        {
            Message_String_Delegate d = new Message_String_Delegate(this.Message_String);
            rcv_Msg.Add(message);
            this.BeginInvoke(d, new object[] { message });
        }
        #endregion



        #region Receive message


        /// <summary>
        /// Stops tmr_Response because a reply has arrived, then processes every queued line oldest
        /// first. Each line is removed before it is handled, so a line that throws is logged and
        /// dropped rather than retried.
        /// </summary>
        private void Message_String(string rcvmsg)
        {
            this.tmr_Response.Enabled = false;
            while (rcv_Msg.Count > 0)
            {
                try
                {
                    string ctrl_msg;
                    string caption;
                    string rcv_Data = rcv_Msg[0].ToString();
                    rcv_Msg.RemoveAt(0);
                    try
                    {
                        // The timestamp is taken once per line and becomes the first column of any
                        // CSV row that line produces.
                        string DT = string.Format("{0:yyyy/MM/dd HH:mm:ss}", System.DateTime.Now);
                        // The handshake line is "TYPE:<model>". For example, "TYPE:Pulse" sets
                        // driver_type to "Pulse", marks the control initialised and re-arms the
                        // ignore notice. Any other model only shows a warning and leaves
                        // Initialize_Flag unchanged. In every case chk_msg is cleared and the line
                        // is not shown in the list.
                        if (rcv_Data != "" && rcv_Data.IndexOf("TYPE:", 0) == 0)
                        {
                            driver_type = rcv_Data.Substring(5);
                            if (driver_type == "Pulse")
                            {
                                this.Initialize_Flag = true;
                                this.ignore_detect = false;

                            }
                            else
                            {
                                ctrl_msg = "The model of counter driver is unknown.";
                                caption = "Confirmation for driver model";
                                MessageBox.Show(ctrl_msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            this.chk_msg = false;
                            continue;
                        }
                        // Until the handshake succeeds, every other line is discarded.
                        // Ignore_Message is raised once, and ignore_detect keeps it from repeating
                        // until a later "TYPE:Pulse" resets it.
                        if (!Initialize_Flag)
                        {
                            if (!this.ignore_detect)
                            {
                                this.ignore_detect = true;
                                this.Ignore_Message(this.port_name);
                            }
                            continue;
                        }
                        // "SL" only turns the reset-count LED gray; it is not added to the
                        // received list.
                        if (rcv_Data == "SL")
                        {
                            this.pic_Reset_Count.Tag = "Gray";
                            this.pic_Reset_Count.Refresh();
                        }
                        else
                        {
                            // Keeps the list at most 100 entries by dropping the oldest. Selecting
                            // the last item scrolls it into view, and clearing the selection
                            // removes the highlight.
                            while (this.lst_Rcv_Msg.Items.Count >= 100)
                            {
                                this.lst_Rcv_Msg.Items.RemoveAt(0);
                            }
                            this.lst_Rcv_Msg.Items.Add(rcv_Data);
                            this.lst_Rcv_Msg.SelectedIndex = this.lst_Rcv_Msg.Items.Count - 1;
                            this.lst_Rcv_Msg.SelectedItem = null;
                            // "Over" turns the reset-count LED red and skips key parsing and
                            // command matching.
                            if (rcv_Data == "Over")
                            {
                                this.pic_Reset_Count.Tag = "Red";
                                this.pic_Reset_Count.Refresh();
                            }
                            else
                            {
                                // Splits "key:value" after removing carriage returns, so
                                // "D:12,345\r" gives "D" and "12,345". A line without ':' gives a
                                // single element. Any case that reads the value then throws, and
                                // the catch logs it. An exception here also skips the
                                // pending-command matching below.
                                string rcv_Msg_Data = rcv_Data.Replace("\r", "");
                                string[] result_Array = rcv_Msg_Data.Split(':');
                                switch (result_Array[0])
                                {
                                    // A value containing '*' is shown as it is. Otherwise
                                    // int.Parse drops leading zeros, so "0042" shows as "42".
                                    case "Timer":
                                        if (result_Array[1].IndexOf("*", 0) >= 0)
                                        {
                                            this.lbl_Time.Text = result_Array[1];
                                        }
                                        else
                                        {
                                            this.lbl_Time.Text = string.Format("{0:0}", int.Parse(result_Array[1]));
                                        }
                                        break;
                                    // "0" and "1" switch the work LED between crossed gray and
                                    // blue, and "Err" marks the result label red. Any other value
                                    // changes nothing.
                                    case "W":
                                        if (result_Array[1] == "0")
                                        {
                                            this.pic_Work.Tag = "Non_Exist";
                                            this.pic_Work.Refresh();
                                        }
                                        else if (result_Array[1] == "1")
                                        {
                                            this.pic_Work.Tag = "Exist";
                                            this.pic_Work.Refresh();
                                        }
                                        else if (result_Array[1] == "Err")
                                        {
                                            this.lbl_Result.Text = "Err";
                                            this.lbl_Result.BackColor = Color.Red;
                                        }
                                        break;
                                    // The mapping is inverted: "0" shows "On" and any other value
                                    // shows "Off". lbl_MouseEnter reads this text to choose its
                                    // hint.
                                    case "AP":
                                        if (result_Array[1] == "0")
                                        {
                                            this.lbl_System_Use.Text = "On";
                                        }
                                        else
                                        {
                                            this.lbl_System_Use.Text = "Off";
                                        }
                                        break;
                                    // The base number is also copied to lbl_Base_Count, whose text
                                    // the click handler appends to a command. "007" becomes "7". A
                                    // non-empty lbl_Base_No also stops the "Qn" query in the "L:0"
                                    // case.
                                    case "An":
                                        this.lbl_Base_No.Text = string.Format("{0:0}", int.Parse(result_Array[1]));
                                        this.lbl_Base_Count.Text = this.lbl_Base_No.Text;
                                        break;
                                    // "Ac" sets the first half of lbl_Count_Timer and "AC" sets
                                    // the second; both halves are kept in Count_Timer so each
                                    // update redraws "first/second". In Timer mode the value is
                                    // hundredths, so "150" shows as "1.50 s". Otherwise it is a
                                    // plain integer.
                                    case "Ac":
                                        if (driver_type == "Timer")
                                        {
                                            Count_Timer[0] = string.Format("{0:f2} s", int.Parse(result_Array[1]) / 100F);
                                            this.lbl_Count_Timer.Text = Count_Timer[0] + "/" + Count_Timer[1];
                                        }
                                        else
                                        {
                                            Count_Timer[0] = string.Format("{0:0}", int.Parse(result_Array[1]));
                                            this.lbl_Count_Timer.Text = Count_Timer[0] + "/" + Count_Timer[1];
                                        }
                                        break;
                                    case "AC":
                                        if (driver_type == "Timer")
                                        {
                                            Count_Timer[1] = string.Format("{0:f2} s", int.Parse(result_Array[1]) / 100F);
                                            this.lbl_Count_Timer.Text = Count_Timer[0] + "/" + Count_Timer[1];
                                        }
                                        else
                                        {
                                            Count_Timer[1] = string.Format("{0:0}", int.Parse(result_Array[1]));
                                            this.lbl_Count_Timer.Text = Count_Timer[0] + "/" + Count_Timer[1];
                                        }
                                        break;
                                    // The value is in tenths of a second, so "25" shows as "2.5
                                    // s". "Ar" below uses the same scale.
                                    case "At":
                                        this.lbl_Work_Reset.Text = string.Format("{0:f1} s", int.Parse(result_Array[1]) / 10F);
                                        break;
                                    case "Ar":
                                        this.lbl_REV_Timer.Text = string.Format("{0:f1} s", int.Parse(result_Array[1]) / 10F);
                                        break;
                                    // Shown as at least two digits, so "3" becomes "03".
                                    case "Ad":
                                        this.lbl_System_Set.Text = string.Format("{0:D2}", int.Parse(result_Array[1]));
                                        break;
                                    case "AU":
                                        this.lbl_Over_Short.Text = string.Format("{0:0}", int.Parse(result_Array[1]));
                                        break;
                                    // "0" shows "UnLock" and any other number shows "Lock".
                                    // lbl_MouseEnter chooses its hint from this text.
                                    case "Ao":
                                        if (int.Parse(result_Array[1]) == 0)
                                        {
                                            this.lbl_Ope_Lock.Text = "UnLock";
                                        }
                                        else
                                        {
                                            this.lbl_Ope_Lock.Text = "Lock";
                                        }
                                        break;
                                    // Only a count below MAX_COUNT turns the reset-count LED gray.
                                    // A count at or above the limit leaves the LED unchanged.
                                    case "AL":
                                        if (int.Parse(result_Array[1].Trim()) < MAX_COUNT)
                                        {
                                            this.pic_Reset_Count.Tag = "Gray";
                                            this.pic_Reset_Count.Refresh();
                                        }
                                        break;
                                    // Tenths of a second parsed as a float, so "35" shows as "3.5
                                    // s". If an "AJ" line set chk_msg earlier, the warning is
                                    // shown once and the flag is cleared.
                                    case "AG":
                                        this.lbl_Ignore_Time.Text = string.Format("{0:0.0} s", float.Parse(result_Array[1]) / 10F);
                                        if (chk_msg)
                                        {
                                            this.chk_msg = false;
                                            ctrl_msg = "The driver is for temporary stop mode.\nTemporary stop control is not possible with this application.";
                                            caption = "Confirmation for driver model";
                                            MessageBox.Show(ctrl_msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                        break;
                                    // The change handler is detached while the text is set, so
                                    // this update does not run cmb_Rate_SelectedIndexChanged. It
                                    // is attached again afterwards. "5" shows as "±5%".
                                    case "AR":
                                        this.cmb_Rate.SelectedIndexChanged -= new EventHandler(this.cmb_Rate_SelectedIndexChanged);
                                        this.cmb_Rate.Text = "±" + result_Array[1] + "%";
                                        this.cmb_Rate.SelectedIndexChanged += new EventHandler(this.cmb_Rate_SelectedIndexChanged);
                                        break;
                                    // A fail result. The CSV row leaves the No column empty, in
                                    // the form "<DT>,,NG,<time>". The write result is ignored
                                    // because File_Write_Msg reports its own failures.
                                    case "E":
                                        this.lbl_Result.Text = "Fail";
                                        this.lbl_Result.BackColor = Color.Red;
                                        // The value is "count,time". A non-numeric time is shown
                                        // and logged raw.
                                        string[] tmpE = result_Array[1].Split(',');
                                        try
                                        {
                                            this.lbl_Time.Text = string.Format("{0:0}", int.Parse(tmpE[1]));
                                        }
                                        catch
                                        {
                                            this.lbl_Time.Text = tmpE[1];
                                        }
                                        ctrl_msg = DT + ",," + "NG," + this.lbl_Time.Text;
                                        if (!this.File_Write_Msg(ctrl_msg))
                                        {
                                        }
                                        break;
                                    // A pass result. For "D:12,345" the count shows 12, the time
                                    // shows 345, and the row "<DT>,12,OK,345" is appended.
                                    case "D":
                                        this.lbl_Result.Text = "Pass";
                                        this.lbl_Result.BackColor = Color.Green;
                                        string[] tmpOK = result_Array[1].Split(',');
                                        this.lbl_Count.Text = string.Format("{0:0}", int.Parse(tmpOK[0]));
                                        try
                                        {
                                            this.lbl_Time.Text = string.Format("{0:0}", int.Parse(tmpOK[1]));
                                        }
                                        catch
                                        {
                                            this.lbl_Time.Text = tmpOK[1];
                                        }
                                        ctrl_msg = DT + "," + int.Parse(tmpOK[0]) + "," + "OK," + this.lbl_Time.Text;
                                        if (!this.File_Write_Msg(ctrl_msg))
                                        {
                                        }
                                        break;
                                    // Turns the torque LED red, then starts tmr_Torque with that
                                    // picture box stored in its Tag.
                                    case "T":
                                        this.pic_Torque.Tag = "Red";
                                        this.pic_Torque.Refresh();
                                        this.tmr_Torque.Tag = this.pic_Torque;
                                        this.tmr_Torque.Enabled = true;
                                        break;
                                    // "R" comes in three forms. A bare "R" zeroes the count,
                                    // starts the yellow reset LED on tmr_Reset and writes an empty
                                    // line. "R:C" and "R:E" clear the result, count and time.
                                    // "R:count,time" logs a reverse row.
                                    case "R":
                                        if (result_Array.Length == 1)
                                        {
                                            this.lbl_Count.Text = "0";
                                            this.pic_Reset.Tag = "Yellow";
                                            this.pic_Reset.Refresh();
                                            this.tmr_Reset.Tag = this.pic_Reset;
                                            this.tmr_Reset.Enabled = true;
                                            // An empty message appends a blank line to the CSV,
                                            // which separates the following rows.
                                            if (!File_Write_Msg(""))
                                            {
                                            }
                                        }
                                        else
                                            if (result_Array.Length == 2 && (result_Array[1] == "C" || result_Array[1] == "E"))
                                            {
                                                this.lbl_Result.Text = "";
                                                this.lbl_Result.BackColor = Color.White;
                                                this.lbl_Count.Text = "0";
                                                this.lbl_Time.Text = "0";
                                                // Reads pic_Work's Tag, so that Tag must be set.
                                                // Only "R:E" while work is shown present marks the
                                                // lever-operation LED.
                                                if (this.pic_Work.Tag.ToString() == "Exist" && result_Array[1] == "E")
                                                {
                                                    this.pic_Lever_Ope.Tag = "Exist"; ;
                                                    this.pic_Lever_Ope.Refresh();
                                                }
                                            }
                                            else
                                            {
                                                // "R:8,120" shows count 8 and time 120, and appends
                                                // "<DT>,8,RV,120".
                                                string[] tmpRv = result_Array[1].Split(',');
                                                this.lbl_Count.Text = string.Format("{0:0}", int.Parse(tmpRv[0]));
                                                try
                                                {
                                                    this.lbl_Time.Text = string.Format("{0:0}", int.Parse(tmpRv[1]));
                                                }
                                                catch
                                                {
                                                    this.lbl_Time.Text = tmpRv[1];
                                                }
                                                ctrl_msg = DT + "," + int.Parse(tmpRv[0]) + "," + "RV," + this.lbl_Time.Text;
                                                if (!this.File_Write_Msg(ctrl_msg))
                                                {
                                                }
                                            }
                                        break;
                                    // "1" clears the result and lights the lever LED green. "0"
                                    // turns it gray and, while no base number has been received,
                                    // sends "Qn".
                                    case "L":
                                        if (result_Array[1] == "1")
                                        {
                                            this.lbl_Result.Text = "";
                                            this.lbl_Result.BackColor = Color.White;
                                            this.pic_Lever.Tag = "Green";
                                            this.pic_Lever.Refresh();
                                        }
                                        else
                                            if (result_Array[1] == "0")
                                            {
                                                if (this.lbl_Base_No.Text == "")
                                                {
                                                    this.Send_Command_Message("Qn");
                                                }
                                                this.pic_Lever.Tag = "Gray";
                                                this.pic_Lever.Refresh();
                                            }
                                        break;
                                    // Inverted: "1" shows the lever-operation LED crossed out and
                                    // "0" shows it present.
                                    case "Lv":
                                        if (result_Array[1] == "1")
                                        {
                                            this.pic_Lever_Ope.Tag = "Non_Exist";
                                            this.pic_Lever_Ope.Refresh();
                                        }
                                        else
                                            if (result_Array[1] == "0")
                                            {
                                                this.pic_Lever_Ope.Tag = "Exist";
                                                this.pic_Lever_Ope.Refresh();
                                            }
                                        break;
                                    // Ignored here, but the key still goes through the
                                    // pending-command matching below.
                                    case "Em":
                                        break;
                                    // The same value is shown on both channel labels.
                                    case "Aa":
                                        this.channelNoALabel.Text = result_Array[1];
                                        this.channelNoBLabel.Text = result_Array[1];
                                        break;
                                    default:
                                        // "AJ" only arms chk_msg, which the next "AG" line reads
                                        // to show its warning.
                                        if (result_Array[0] == "AJ")
                                        {
                                            this.chk_msg = true;
                                        }
                                        break;
                                }
                                // Matches the reply to a pending command by the last character of
                                // the key. The first entry that contains that character at a
                                // position after index 0 is removed. The next queued command is
                                // sent only when a match was found and commands remain. When
                                // nothing matches, Count stays at pending, so nothing is resent.
                                if (Send_Command.Count > 0)
                                {
                                    // For key "Ac" the match character is 'c', so a pending
                                    // command with 'c' after its first character matches, while
                                    // "cX" would not. The comparison is case-sensitive. An empty
                                    // key makes Substring throw, which the catch below logs.
                                    string key_char = result_Array[0].Substring(result_Array[0].Length - 1, 1);
                                    int i = 0;
                                    // The count before the search tells whether an entry was
                                    // removed.
                                    int pending = Send_Command.Count;
                                    for (; i < Send_Command.Count; i++)
                                    {
                                        if (Send_Command[i].ToString().IndexOf(key_char, 0) > 0)
                                        {
                                            this.Send_Command.RemoveAt(i);
                                            break;
                                        }
                                    }
                                    if (Send_Command.Count > 0)
                                    {
                                        if (Send_Command.Count < pending)
                                        {
                                            // The new head of the queue is sent once the answered
                                            // command has been removed.
                                            this.Send_Command_Message(Send_Command[0].ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is only written to the console, and the loop goes on to the
                        // next queued line.
                        System.Console.WriteLine(ex.Message);
                    }
                }
                catch { rcv_Msg.RemoveAt(0);}
            }
        }
        #endregion




        #region File make and write


        /// <summary>
        /// Opens the CSV in append mode for each line and closes it again, using the shared
        /// encoding. An empty FileName means logging is off, and the method returns true without
        /// writing. On any exception it calls btn_Open_Click with the current file name kept for
        /// the error text, shows the error and returns false.
        /// </summary>
        private bool File_Write_Msg(string msg)
        {
            try
            {
                if (this.FileName != "")
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(FileName, true, encoding))
                    {
                        sw.WriteLine(msg);
                    }
                }
                return true;
            }
            catch
            {
                string filename = FileName;
                this.btn_Open_Click(btn_Open, new EventArgs());
                string ctrl_msg = "Data collection file can not open. Disconnect the serial communication. Please connect again to close the file.\n\n" + filename + "\t";
                string caption = string.Format("Data collection file for {0:0}", this.port_name);
                MessageBox.Show(ctrl_msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion





        #region First_Receive: First of receive message
        /// <summary>
        /// Clears the received list and every configuration label, then sends "INIT". It is sent on
        /// the port when open, otherwise through Send_Message.
        /// </summary>
        private void First_Receive()
        {
            this.lst_Rcv_Msg.Items.Clear();
            for (int i = 0; i < this.lbl_Array.Length; i++)
            {
                this.lbl_Array[i].Text = "";
            }
            this.Send_Command_Message("INIT");
        }
        #endregion


        #region Save file open and close
        /// <summary>
        /// With flag set and a Folder configured, builds
        /// "&lt;Folder&gt;\&lt;name&gt;yyyy_MM_dd.csv" from today's date, prepares it and keeps it
        /// in FileName. It returns false only if the file work throws. A false flag or an empty
        /// Folder clears FileName, which turns off logging in File_Write_Msg.
        /// </summary>
        private bool SaveFile_Open_Close(bool flag, string name)
        {
            int lne;
            if (flag == true)
            {
                if (this.Folder != "")
                {
                    try
                    {
                        FileName = Folder + "\\" + name + string.Format("{0:yyyy_MM_dd}.csv", System.DateTime.Today);
                        System.IO.FileInfo f = new System.IO.FileInfo(FileName);
                        System.IO.StreamWriter sw;
                        if (f.Exists)
                        {
                            // The reader is closed before a writer opens the same file.
                            System.IO.StreamReader sr = new System.IO.StreamReader(FileName, encoding);
                            string sr_data = sr.ReadToEnd();
                            string[] chk_open_line = sr_data.Split('\n');
                            lne = chk_open_line.Length - 1;
                            sr.Close();
                            // Two elements or fewer means the file is empty or holds a single
                            // line. An empty file splits into one element, and "header\r\n" splits
                            // into "header\r" and "". Either way the file is rewritten with only
                            // the header.
                            if (chk_open_line.Length <= 2)
                            {
                                sw = new System.IO.StreamWriter(FileName, false, encoding);
                                sw.WriteLine("Date Time,No,Judge,Act. Time(ms)");
                            }
                            else
                            {
                                sw = new System.IO.StreamWriter(FileName, true, encoding);
                                // Adds a blank separator only when the file ends with exactly one
                                // line break. "h\r\nrow\r\n" gives ..., "row\r", "", so a blank
                                // line is written. A file ending "\r\n\r\n" leaves "\r" before the
                                // last element, so it is not.
                                if (chk_open_line[lne - 1] != "\r" && chk_open_line[lne].Trim() == "")
                                {
                                    sw.WriteLine();
                                }
                            }
                        }
                        else
                        {
                            sw = new System.IO.StreamWriter(FileName, false, encoding);
                            sw.WriteLine("Date Time,No,Judge,Act. Time(ms)");
                        }
                        sw.Close();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    this.FileName = "";
                    return true;
                }
            }
            else
            {
                this.FileName = "";
                return true;
            }
        }
        #endregion


        #region PicBox LED Effect

        /// <summary>
        /// Chooses a gradient pair from pbx.Tag, which must not be null. The colours come from the
        /// BackColor of the named picture boxes. Unknown tags draw the gray LED without a cross. wd
        /// is the inset of the red cross: 12 in DEMO and 8 otherwise.
        /// </summary>
        private void pic_LED_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            PictureBox pbx = (PictureBox)sender;
            System.Drawing.Graphics g = e.Graphics;
            int wd = 12;
            if (this.model_ver == Model_VER.DEMO)
                wd = 12;
            else
                wd = 8;

            if (pbx.Tag.ToString() == "Red")
            {
                Graphic_Pop_Circle(pbx, g, pic_Pink.BackColor, pic_Red.BackColor);
            }
            else if (pbx.Tag.ToString() == "Yellow")
            {

                Graphic_Pop_Circle(pbx, g, pic_Yellow.BackColor, pic_Gold.BackColor);
            }
            else if (pbx.Tag.ToString() == "Green")
            {

                Graphic_Pop_Circle(pbx, g, pic_Green_Yellow.BackColor, pic_Dark_Green.BackColor);
            }
            else if (pbx.Tag.ToString() == "Exist" || pbx.Tag.ToString() == "Effect")
            {

                Graphic_Pop_Circle(pbx, g, pic_PowderBlue.BackColor, pic_SteelBlue.BackColor);
            }
            else if (pbx.Tag.ToString() == "Non_Exist" || pbx.Tag.ToString() == "Invalid")
            {
                Graphic_Pop_Circle(pbx, g, pic_Gainsboro.BackColor, pic_DarkGray.BackColor);
                Point pt1 = new Point(wd, wd);
                Point pt2 = new Point(pbx.Width - wd, pbx.Height - wd);
                // The cross runs from corner to corner inside the wd inset. Its pen width uses
                // integer maths, so 12 gives 8 and 8 gives 5.
                Pen pen = new Pen(Color.Red, wd * 2 / 3);
                g.DrawLine(pen, pt1, pt2);
                g.DrawLine(pen, pt1.X, pt2.Y, pt2.X, pt1.Y);
                pen.Dispose();

            }
            else
            {

                Graphic_Pop_Circle(pbx, g, pic_Gainsboro.BackColor, pic_DarkGray.BackColor);
            }
        }


        /// <summary>
        /// FillEllipse takes a width and height, so p2 and p4 act as sizes. The first ellipse fills
        /// the whole box with a white-to-clr2 gradient, which leaves a rim. The second is inset by
        /// 1 pixel and drawn with clr1 to clr2 along the same diagonal. Both brushes are disposed
        /// after use.
        /// </summary>
        private void Graphic_Pop_Circle(PictureBox pbx, Graphics g, Color clr1, Color clr2)
        {
            PointF p1 = new Point(0, 0);
            PointF p2 = new Point(pbx.Width, pbx.Height);
            LinearGradientBrush lgbr = new LinearGradientBrush(p1, p2, Color.White, clr2);
            lgbr.GammaCorrection = true;
            g.FillEllipse(lgbr, p1.X, p1.Y, p2.X, p2.Y);
            lgbr.Dispose();
            PointF p3 = new Point(1, 1);
            PointF p4 = new Point(pbx.Width - 2, pbx.Height - 2);
            LinearGradientBrush brush = new LinearGradientBrush(p1, p2, clr1, clr2);
            brush.GammaCorrection = true;
            g.FillEllipse(brush, p3.X, p3.Y, p4.X, p4.Y);
            brush.Dispose();
        }

        #endregion
        #region For Designer

        /// <summary>
        /// Marks every key press as handled, so nothing can be typed into this text box.
        /// </summary>
        private void txt_Dummy_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void pnl_Connect_MouseEnter(object sender, System.EventArgs e)
        {

        }
        #endregion
        #region Resize and Height adjustment and width
        /// <summary>
        /// Fits both panels to the control, minus the tool strip width and 2 pixels of height. The
        /// five LEDs are spaced evenly from pic_Work. With width 500, left 10 and LED width 40, sa
        /// is (500-20-40)/4 = 110, so the LEDs sit at 10, 120, 230, 340 and 450. Each caption is
        /// centred under its LED.
        /// </summary>
        private void pnl_Base_Resize(object sender, System.EventArgs e)
        {
            pnl_Base.Width = this.Width - this.toolStrip1.Width;
            pnl_Base.Height = this.Height - 2;
            pnl_Data.Location = new Point(1, 1);
            pnl_Connect.Location = new Point(1, 1);
            pnl_Data.Width = pnl_Base.Width;
            pnl_Data.Height = pnl_Base.Height;
            pnl_Connect.Width = pnl_Data.Width;
            pnl_Connect.Height = pnl_Data.Height;
            int sa = (pnl_Data.Width - pic_Work.Left * 2 - pic_Work.Width) / 4;
            pic_Lever_Ope.Left = pic_Work.Left + sa;
            pic_Lever.Left = pic_Lever_Ope.Left + sa;
            pic_Torque.Left = pic_Lever.Left + sa;
            pic_Reset.Left = pic_Torque.Left + sa;
            lbl_Work.Left = pic_Work.Left + (pic_Work.Width / 2) - (lbl_Work.Width / 2);
            lbl_Lever_Ope.Left = pic_Lever_Ope.Left + (pic_Lever_Ope.Width / 2) - (lbl_Lever_Ope.Width / 2);
            lbl_Lever.Left = pic_Lever.Left + (pic_Lever.Width / 2) - (lbl_Lever.Width / 2);
            lbl_Torque.Left = pic_Torque.Left + (pic_Torque.Width / 2) - (lbl_Torque.Width / 2);
            lbl_Reset.Left = pic_Reset.Left + (pic_Reset.Width / 2) - (lbl_Reset.Width / 2);
        }

        /// <summary>
        /// Uses the smaller of the width and height ratios against the design size, so the text
        /// keeps its proportions. A 200x50 design grown to 300x100 gives 1.5 and 2, so the font
        /// grows by 1.5. A rate of zero or less leaves the font unchanged.
        /// </summary>
        private void lbl_Result_Resize(object sender, System.EventArgs e)
        {
            float x_resize = (float)lbl_Result.Size.Width / lbl_Result_Width;
            float y_resize = (float)lbl_Result.Size.Height / lbl_Result_Height;
            float rate;
            if (x_resize < y_resize)
            {
                rate = x_resize;
            }
            else
            {
                rate = y_resize;
            }
            Font font;
            if (rate > 0)
            {
                font = new Font(lbl_Result_Font.FontFamily, lbl_Result_Font.Size * rate);
                // The previous scaled font is released; the design font stays for later resizes.
                Font old = this.lbl_Result.Font;
                this.lbl_Result.Font = font;
                if (old != lbl_Result_Font)
                {
                    old.Dispose();
                }
            }
        }
        #endregion



        #region Work_Confirmation_Send

        /// <summary>
        /// Sends on the port when it is open; otherwise the command goes to Send_Message.
        /// </summary>
        private void Send_Command_Message(string command)
        {
            if (this.sr_Port.Status == Serial_Port.Serial.STATUS.Open)
            {
                this.sr_Port.Send(command);
            }
            else
            {
                this.Send_Message(command);
            }
        }

        private void pic_Win_No_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        #endregion



        #region Form close

        /// <summary>
        /// Disposes the designer's components container only when disposing managed resources, then
        /// lets the base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #endregion
    }
}

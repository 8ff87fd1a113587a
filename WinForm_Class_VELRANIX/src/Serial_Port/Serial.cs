/*
 * Wraps a serial port for line-based text exchange. Open_Proc sets up and opens the port, then
 * starts a background thread that reads lines and raises ReceiveMessage for each one. Send encodes
 * text in the chosen character set, adds the line terminator and writes it. A read or write
 * failure on an open port raises Aborted and closes the port through Close_Proc. The status field
 * is shared by both threads, and it is what stops the receive loop.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace Serial_Port
{
    public class Serial
    {
        /// <summary>
        /// Keeps its own reference to the port stream, taken at open time, so that Dispose can
        /// still close that stream after the port stops reporting itself open, as when the device
        /// goes away.
        /// </summary>
        private class SafeSerialPort : SerialPort
        {
            private bool userOpen = false;
            private Stream SafeBaseStream = null;
            /// <summary>
            /// Hides the base Open rather than overriding it, so it runs only when called through a
            /// SafeSerialPort reference; userOpen records that this path opened the port.
            /// </summary>
            public void Open()
            {
                base.Open();
                userOpen = true;
                SafeBaseStream = BaseStream;
            }
            protected override void Dispose(bool disposing)
            {
                // Only a port opened here that no longer reports IsOpen gets the extra stream
                // close. An UnauthorizedAccessException from that close is swallowed, so the base
                // dispose still runs.
                if (userOpen && !IsOpen)
                {
                    try
                    {
                        userOpen = false;
                        if (disposing)
                        {
                            SafeBaseStream.Close();
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
                base.Dispose(disposing);
            }
        }
        private delegate void Buf_Clear_Delegate(bool flag);
        public enum PARITY { None, Even, Odd };
        private const int COM_Check_Interval = 3000;
        private Thread SR_Thread;
        private string portname;
        private bool rcv_byte_flag = false;
        private int id;
        private bool reverse;
        public enum STATUS { Open, Close };
        private STATUS status;
        private SafeSerialPort serialPort;
        private const int buf_size = 4096;
        private CHAR_SET char_set = CHAR_SET.Default;
        public enum CHAR_SET { ASCII, UTF_8, Default };
        private string new_Line = "\n";
        /// <summary>
        /// read_p and write_p index a ring buffer over Rcv_Msg, and equal values mean it is empty.
        /// </summary>
        private int read_p = 0;
        private int write_p = 0;   // Received Index from device
        public Byte[] Rcv_Msg = new Byte[buf_size];
        public Serial()
        {
            serialPort = new SafeSerialPort();
            status = STATUS.Close;
            reverse = false;
            rcv_byte_flag = false;
        }
        public delegate void ReceiveDelegate(object sender, string message);
        public event ReceiveDelegate ReceiveMessage;
        private void Receive_Message(String message)
        {
            if (ReceiveMessage != null)
            {
                ReceiveMessage(this, message);
            }
        }
        public delegate void AbortDelegate(object sender, string portname);
        public event AbortDelegate Aborted;
        private void Abort_Message(String portname)
        {
            if (Aborted != null)
            {
                Aborted(this, portname);
            }
        }
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        public bool Reverse
        {
            set { reverse = value; }
        }
        public void Buf_Clear(bool flag)
        {
            read_p = write_p = 0;
        }
        /// <summary>
        /// The current New_Line is added before encoding, so the terminator uses the same character
        /// set as the text; with the default "\n" and ASCII, "AB" becomes the bytes 0x41 0x42 0x0A.
        /// </summary>
        public bool Send(String msg)
        {
            msg += new_Line;
            Byte[] data;
            switch (char_set)
            {
                case CHAR_SET.ASCII:
                    data = Encoding.ASCII.GetBytes(msg);
                    break;
                case CHAR_SET.UTF_8:
                    data = Encoding.UTF8.GetBytes(msg);
                    break;
                default:
                    data = Encoding.Default.GetBytes(msg);
                    break;
            }
            return Send(data, 0, data.Length);
        }
        /// <summary>
        /// Returns false without writing when the port is closed. If Write throws, Aborted is
        /// raised only when both the wrapper and the port still count as open, and the port is
        /// closed in either case.
        /// </summary>
        public bool Send(Byte[] data,int pnt,int len)
        {
            try
            {
                if (status == STATUS.Open)
                {
                    serialPort.Write(data, pnt, len);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                if (status == STATUS.Open && serialPort.IsOpen)
                {
                    Abort_Message(portname);
                }
                Close_Proc();
                return false;
            }
        }
        public STATUS Status
        {
            get { return status; }
        }
        public String New_Line
        {
            get { return new_Line; }
            set { new_Line = value; }
        }
        public CHAR_SET Char_Set
        {
            get { return char_set; }
            set { char_set = value; }
        }
        public bool Rcv_Byte
        {
            get { return rcv_byte_flag; }
            set { rcv_byte_flag = value; }
        }
        public bool RTS
        {
            set { serialPort.RtsEnable = value; }
        }
        public bool DTR
        {
            set { serialPort.DtrEnable = value; }
        }
        public bool CTS
        {
            get { return serialPort.CtsHolding; }
        }
        public bool DSR
        {
            get
            {
                return serialPort.DsrHolding;
            }
        }
        /// <summary>
        /// Returns false if any setting or the open itself throws. The port uses one stop bit and
        /// takes its read terminator from the current New_Line, so changing New_Line later affects
        /// Send but not ReadLine.
        /// </summary>
        public bool Open_Proc(String port_name, int baudrate, PARITY parity)
        {
            bool open_result = false;
            try
            {
                portname = port_name;
                serialPort.PortName = port_name;

                serialPort.BaudRate = baudrate;
                switch (parity)
                {
                    case PARITY.Even:
                        serialPort.Parity = System.IO.Ports.Parity.Even;
                        break;
                    case PARITY.Odd:
                        serialPort.Parity = System.IO.Ports.Parity.Odd;
                        break;
                    default:
                        serialPort.Parity = System.IO.Ports.Parity.None;
                        break;
                }
                serialPort.NewLine = new_Line;
                serialPort.StopBits = System.IO.Ports.StopBits.One;
                serialPort.Open();
                // Stale bytes are dropped and the ring indices are reset before the receive thread
                // starts, so the first event carries only data that arrived after the open.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
                serialPort.DiscardNull = true;
                status = STATUS.Open;
                read_p = 0;
                write_p = 0;
                SR_Thread = new Thread(Serial_Receive);
                SR_Thread.Start();
                open_result = true;
            }
            catch
            {
                open_result = false;
            }
            return open_result;
        }
        /// <summary>
        /// Setting status to Close before closing the port lets the receive loop tell a deliberate
        /// close from a failure: the exception from its pending ReadLine then raises no Aborted
        /// event, and the loop exits.
        /// </summary>
        public void Close_Proc()
        {
            if (status == STATUS.Open)
            {
                status = STATUS.Close;
                try
                {
                    serialPort.Close();
                }
                catch
                {
                }
            }
            if (SR_Thread != null)
            {
                SR_Thread.Abort();
                SR_Thread = null;
            }
        }
        /// <summary>
        /// Copies at most buf_size bytes, from read_p up to a snapshot of write_p, wrapping at
        /// 4096, then stores a zero after the last byte, so data must hold buf_size + 1 bytes.
        /// Example: with read_p 4094 and write_p 2 it copies [4094], [4095], [0] and [1], returns 4
        /// and leaves read_p at 2.
        /// </summary>
        public int Read_Byte(ref Byte[] data, int buf_size)
        {
            int Cnt = 0;
            int cur_write_p = write_p;
            while (read_p != cur_write_p && Cnt < buf_size)
            {
                data[Cnt++] = Rcv_Msg[read_p];
                read_p = (read_p + 1) % Rcv_Msg.Length;
            }
            data[Cnt] = 0;
            return Cnt;
        }
        /// <summary>
        /// Runs on its own thread, so ReceiveMessage handlers are called off the UI thread.
        /// ReadLine removes the terminator, and NUL characters are stripped from each line.
        /// </summary>
        private void Serial_Receive()
        {
            while (status == STATUS.Open)
            {
                try
                {
                    String msg = serialPort.ReadLine().Replace("\0","");
                    Receive_Message(msg);
                }
                catch (Exception e)
                {
                    if (status == STATUS.Open)
                    {
                        Console.WriteLine(e.Message);
                        Abort_Message(portname);
                    }
                    Close_Proc();
                }
            }
            SR_Thread = null;
        }
    }
}

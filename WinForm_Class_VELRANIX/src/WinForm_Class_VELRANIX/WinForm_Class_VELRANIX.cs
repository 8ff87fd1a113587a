/*
 * Declares message-handling delegates and a connection-method choice for a user control. Also
 * declares a public serial port subclass that remembers its stream on open, so it can close that
 * stream during dispose once the port is no longer open.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace WinForm_Class_VELRANIX
{
    public partial class ComPortControl : System.Windows.Forms.UserControl
    {
        private delegate void Message_Byte_Delegate(Byte[] data);
        private delegate void Message_String_Delegate(String data);
        public enum METHOD {TCP_IP, SERIAL };
    }
    public class SafeSerialPort : SerialPort
    {
        private bool userOpen = false;
        private Stream SafeBaseStream = null;
        public void Open()
        {
            base.Open();
            userOpen = true;
            SafeBaseStream = BaseStream;
        }
        /// <summary>
        /// An UnauthorizedAccessException from closing the saved stream is ignored, so base
        /// disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
}

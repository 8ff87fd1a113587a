using System;
using System.Drawing;
using System.Windows.Forms;
using WinForm_Class_VELRANIX;

namespace Counter_VELRANIX_Ch4
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Resolution 1024 * 768 or higher
            Size defSize, curSize;
            // Only the primary monitor is checked, so a larger secondary screen does not prevent
            // the warning.
            curSize = SystemInformation.PrimaryMonitorSize;
            defSize = new Size(1024, 768);
            // A shortfall in either dimension triggers the warning; for example, 1280×720 warns
            // because 720 is below 768.
            if (curSize.Width < defSize.Width || curSize.Height < defSize.Height)
            {
                string msg = string.Format("In your environment, " + "the display screen is not displayed correctly." +
                    "\nUse in environments where the resolution is {0:0}*{1:0} or higher." +
                    "\nWidth = {2:0}, Height = {3:0}", defSize.Width, defSize.Height,
                    curSize.Width, curSize.Height);
                string caption = "Warning";
                // The warning does not stop startup; the main window still opens after OK.
                MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // ***IMPORTANT
            // System Error Handling
            // 프로그램에 의해 처리되지 않는 예외사항에 대한 처리 핸들러 등록
            // Registering an unhandled exception by the program
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);

            Application.EnableVisualStyles();
            // This must run before any window is created, or Windows Forms throws
            // InvalidOperationException, so it stays ahead of Form_Main.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }

        /// <summary>
        /// Unhandled exception에 대한 처리 핸들러
        /// Processing Handler About Unhandled Exception
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e) 
        {
            // The exact type comparison matches only ObjectDisposedException itself, not
            // subclasses of it.
            if (e.ExceptionObject != null && e.ExceptionObject.GetType() == typeof(ObjectDisposedException))
            {
            }
            else
            {
            }
        }
    }
}

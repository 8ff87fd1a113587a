using System;

namespace Serial_Port
{
    public class PortChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Public field, so listeners can replace or null it.
        /// </summary>
        public COMPORT[] NewPort;
    }

    /// <summary>
    /// COMPORT is a value type, so copying an element out of NewPort and editing it leaves the
    /// array unchanged.
    /// </summary>
    public struct COMPORT
    {
        public string COM_Name;     //포트명
        public string Device_Name;  //장치명
        public string Device_ID;
        public Serial_Type Type;    // 포트 타입종류
    }

    public enum Serial_Type
    {
        None,
        Normal,     //일반포트
        USB_Serail, //USB 시리얼 포트
        BlueTooth   //Blue Tooth 포트
    }
}

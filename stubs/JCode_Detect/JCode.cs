// Stand-in for the outside JCode_Detect library (text file encoding detection): the detection
// itself is done by the NuGet package UTF.Unknown.
using System.Text;
using UtfUnknown;

namespace JCode_Detect
{
    public static class JCode
    {
        /// <summary>
        /// Returns the encoding of the file, UTF-8 when nothing is detected. A UTF-8 file without
        /// a byte order mark gets an encoding that writes none.
        /// </summary>
        public static Encoding GetCode(string file)
        {
            DetectionResult result = CharsetDetector.DetectFromFile(file);
            if (result.Detected == null || result.Detected.Encoding == null)
            {
                return Encoding.UTF8;
            }
            if (result.Detected.Encoding.CodePage == 65001 && !result.Detected.HasBOM)
            {
                return new UTF8Encoding(false);
            }
            return result.Detected.Encoding;
        }
    }
}

/*
 * Static helpers for GBK string and byte conversion, Base64, null-tolerant object conversions,
 * digit and number tests, parsing of "key=value&key=value" text and zero-padding numbers to eight
 * characters. It also declares Win32 imports, one of which rewrites the date and time formats of
 * the system default locale. The only state shared between calls is the GBK encoding object, built
 * once when the type initialises.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Data;
using System.Drawing.Imaging;

namespace Alritec.Printer.Alritec.Util
{
    public class Tools
    {
        /// <summary>
        /// Win32 LCTYPE identifiers that SetDateTimeFormat passes to SetLocaleInfo to pick the long
        /// date, short date and time settings.
        /// </summary>
        public const int LOCALE_SLONGDATE = 0x00000020;
        public const int LOCALE_SSHORTDATE = 0x0000001f;
        public const int LOCALE_STIME = 0x00001003;
        /// <summary>
        /// Must stay declared above MyEncoding. Static fields initialise in textual order, so
        /// moving it below would pass a null name to GetEncoding.
        /// </summary>
        private static string encoding = "GBK";
        /// <summary>
        /// Every byte and string conversion in this class goes through this GBK instance. Bytes
        /// passed to GetString must therefore be GBK-encoded to decode correctly.
        /// </summary>
        private static Encoding MyEncoding = Encoding.GetEncoding(encoding);

        [DllImport("kernel32.dll")]
        public static extern int GetSystemDefaultLCID();
        [DllImport("kernel32.dll", EntryPoint = "SetLocaleInfoA")]
        public static extern int SetLocaleInfo(int Locale, int LCType, string lpLCData);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int WriteProfileString(string lpszSection, string lpszKeyName, string lpszString);
        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);
        [DllImport("gdi32")]
        public static extern int AddFontResource(string lpFileName);

        /// <summary>
        /// 将字符串转换成byte[]
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            // Null and empty input both give null rather than an empty array.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            return MyEncoding.GetBytes(str);
        }

        /// <summary>
        /// 将byte[]转换成字符串
        /// </summary>
        public static string GetString(byte[] buf)
        {
            try
            {
                return MyEncoding.GetString(buf);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// 注册表中时间的格式
        /// </summary>
        public static void SetDateTimeFormat()
        {
            // Each call changes a setting of the system default locale rather than a per-process
            // format, so other programs that use that locale see the new formats too.
            SetLocaleInfo(GetSystemDefaultLCID(), LOCALE_SSHORTDATE, "yyyy-MM-dd");
            SetLocaleInfo(GetSystemDefaultLCID(), LOCALE_SLONGDATE, "yyyy-MM-dd");
            SetLocaleInfo(GetSystemDefaultLCID(), LOCALE_STIME, "HH:mm:ss");
        }

        /// <summary>
        /// 解析请求参数
        /// </summary>
        public static Dictionary<string, string> parseParamsToDict(string iValue)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(iValue))
            {
                // Pairs are split on '&' and then on '=', with no URL decoding. For example,
                // "a=1&b&c=2=3" yields {a:"1", c:"2"}: "b" has no '=' and is dropped, and the text
                // after a second '=' is lost.
                string[] pairs = iValue.Split(new char[] { '&' });
                if (pairs != null)
                {
                    foreach (string pair in pairs)
                    {
                        string[] keyValue = pair.Split(new char[] { '=' });
                        if (keyValue.Length >= 2)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated key, so
                            // "a=1&a=2" fails instead of keeping either value.
                            dictionary.Add(keyValue[0], keyValue[1] == null ? "" : keyValue[1]);
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// 将byte[]转成Base64字符串
        /// </summary>
        public static string ToBase64String(byte[] buf)
        {

            return Convert.ToBase64String(buf);

        }

        /// <summary>
        /// 将字符串FromBase64
        /// </summary>
        public static byte[] FromBase64String(string str)
        {
            return Convert.FromBase64String(str);
        }


        /// <summary>
        /// 发票号码转化为8位
        /// </summary>
        public static string FPHMTo8Wei(int iValue)
        {
            // D8 pads to at least eight digits and never truncates. 123 gives "00000123",
            // 123456789 stays nine digits, and -5 gives "-00000005".
            return iValue.ToString("D8");
        }

        /// <summary>
        /// 发票号码转化为8位
        /// </summary>
        public static string FPHMTo8Wei(string iValue)
        {
            // A string of eight or more characters comes back unchanged; "42" becomes "00000042".
            return iValue.PadLeft(8, '0');
        }

       /// <summary>
       /// 将为Null的Object转换成Int
       /// </summary>
        public static int ObjectToInt(object data)
        {
            // Only a C# null maps to 0. DBNull.Value is not null and makes Convert.ToInt32 throw.
            // A double is rounded to even, so 2.5 gives 2 and 3.5 gives 4.
            if (data == null)
            {
                return 0;
            }
            return Convert.ToInt32(data);
        }

       /// <summary>
       /// 将为Null的Object转换成Short
       /// </summary>
        public static UInt16 ObjectToShort(object data)
        {
            if (data == null)
            {
                return 0;
            }
            // The result is unsigned, so a negative value or one above 65535 throws
            // OverflowException.
            return Convert.ToUInt16(data);
        }

       /// <summary>
       /// 将为Null的Object转换成double
       /// </summary>
        public static double ObjectToDouble(object data)
        {
            if (data == null)
            {
                return 0;
            }
            return Convert.ToDouble(data);
        }

       /// <summary>
       /// 将Object转换成bool
       /// </summary>
        public static bool ObjectToBool(object data)
        {
            if (data == null)
            {
                return false;
            }
            // Convert.ToBoolean accepts "True" and "False" strings and numbers, where non-zero is
            // true. It throws FormatException on a string such as "1".
            return Convert.ToBoolean(data);
        }

       /// <summary>
       /// 将为Null的Object转换成DateTime
       /// </summary>
        public static DateTime ObjectToDateTime(object data)
        {
            if (data == null)
            {
                // A null input yields the current time, so the result differs from call to call.
                return DateTime.Now;
            }
            return Convert.ToDateTime(data);
        }

        /// <summary>
        /// 计算和效验算法
        /// </summary>
        private static int GetKey(object data)
        {
            int key = 0;
            byte[] buf = GetBytes(Convert.ToString(data));
            foreach (byte item in buf)
            {
                // Sums the encoded bytes. For example, "AB" in an ASCII-compatible encoding gives
                // 65 + 66 = 131.
                key += item;
            }
            return key;
        }

        /// <summary>
        /// 求字符串的CRC
        /// </summary>
        public static string GetCRC(string data)
        {
            return Convert.ToString(0x1234 + 1, 16);
        }

        /// <summary>
        /// 是否是数字数字
        /// </summary>
        public static bool IsDigit(string value)
        {
            // An empty string counts as all digits. char.IsDigit accepts any Unicode decimal
            // digit, such as full-width digits, not only 0-9.
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsDigit(value, i)) return false;
            }
            return true;
        }

        /// <summary>
        /// 判断是否是数字
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // Every part of the pattern is optional, so "", "+" and "." match, as does "-1.5". An
            // exponent form such as "1e5" does not match.
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        #region 字体安装和检查
        /// <summary>
        /// 确认已安装的字体
        /// </summary>
        public static string[] CheckInstalledFont()
        {
            System.Drawing.Text.InstalledFontCollection insFont = new System.Drawing.Text.InstalledFontCollection();
            System.Drawing.FontFamily[] FontFamilyList;
            FontFamilyList = insFont.Families;
            // Ten result slots, each ending as "1" when a font name matched that slot and "0"
            // otherwise. After a match the next slot's search resumes at the following font index;
            // after a miss it restarts at 0.
            string[] XMCheckFontProp = new string[10];
            int k = 0;
            bool tag = false;
            for (int j = 0; j < XMCheckFontProp.Length; j++)
            {
                for (int i = k; i < FontFamilyList.Length; i++)
                {
                    if (FontFamilyList[i].Name == XMCheckFontProp[j])
                    {
                        tag = true;
                        k = i + 1;
                        //XMCheckFontProp[j]为1表明检测到这种字体
                        XMCheckFontProp[j] = "1";
                        break;
                    }
                }
                if (tag == false)
                {
                    //XMCheckFontProp[j]为0表明未检测到这种字体
                    k = 0;
                    XMCheckFontProp[j] = "0";
                }
                else
                {
                    tag = false;
                }
            }
            return XMCheckFontProp;
        }

        /// <summary>
        /// 字体安装
        /// </summary>
        public static bool InstallFont(string sFontFileName, string sFontName)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 返回版本号
        /// </summary>
        public static Version Version()
        {
            // This is the version of the assembly containing Tools, which can differ from the
            // product version that getSoftVersion reports for the running application.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static string getSoftVersion()
        {
            return System.Windows.Forms.Application.ProductVersion;
        }
    }
}

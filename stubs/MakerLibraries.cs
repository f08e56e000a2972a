// Stand-ins for the maker's libraries (Alritec.Fwkp.BusinessObject, Alritec.FTaxBase,
// Alritec.Framework.Plugin.Core.Util, Com.Alritec.Fwkp.Print.Printer): only the members the
// component calls. The AES key here is this stand-in's own, not the maker's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;
using Newtonsoft.Json;

namespace Alritec.Fwkp.BusinessObject
{
    /// <summary>Keys of one goods line.</summary>
    public enum SPXX { SPMC, GGXH, JLDW, SL, DJ, JE, SLV, SE }

    /// <summary>One invoice: the fields a printed invoice shows.</summary>
    public class Fpxx
    {
        public string fpzl, fpdm, fphm, kprq, gfmc, gfsh, xfmc, xfsh, je, se, jshj, bz;
        public List<Dictionary<SPXX, string>> spxx = new List<Dictionary<SPXX, string>>();

        private static readonly byte[] Key = Encoding.ASCII.GetBytes("StandInOfflineK1");

        private static byte[] Crypt(byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = Key;
                ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                return t.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] OfflineAESEncrypt(byte[] data) { return Crypt(data, true); }

        public static byte[] OfflineAESDecrypt(byte[] data) { return Crypt(data, false); }

        /// <summary>Reads the invoice text (JSON) that the invoicing software encrypts into FPDYMW.</summary>
        public static Fpxx DeSeriealize_Printer(string text)
        {
            return JsonConvert.DeserializeObject<Fpxx>(text);
        }
    }

    public class DYXX
    {
        public string FPDM, FPHM, CWDM, CWXX;
    }

    public class Errmsg
    {
        private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
        {
            { "0000", "打印成功" },
            { "0001", "打印参数错误" },
            { "0003", "不支持的设备类型" },
            { "0005", "打印机打印失败" },
            { "0007", "连接设备失败" },
            { "0009", "未找到对应发票信息" },
            { "0010", "设备登录失败" },
        };

        public static string getBase64Msg(string code)
        {
            string msg;
            if (code == null || !Messages.TryGetValue(code, out msg)) msg = "未知错误" + code;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(msg));
        }
    }
}

namespace Alritec.FTaxBase
{
    public class WEBClient
    {
        /// <summary>Posts data to url; status 0 and the answer text, or status -1 and the error.</summary>
        public string Post(string url, byte[] data, out int status)
        {
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    string answer = Encoding.UTF8.GetString(client.UploadData(url, data ?? new byte[0]));
                    status = 0;
                    return answer;
                }
            }
            catch (Exception e)
            {
                status = -1;
                return e.Message;
            }
        }
    }
}

namespace Alritec.Framework.Plugin.Core.Util
{
    public class LogUtil
    {
        public static ILog GetLogger<T>()
        {
            return LogManager.GetLogger(typeof(T));
        }
    }
}

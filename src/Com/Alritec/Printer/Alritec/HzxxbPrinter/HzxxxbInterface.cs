/*
 * Base for HzxxbPrinter that turns text into an HZXXB string: its UTF-8 bytes are encrypted with
 * Fpxx.OfflineAESEncrypt, Base64 encoded and prefixed with HZXXXB_VERSION.
 */
using Com.Alritec.Printer.Alritec.L45Printer;
using Alritec.Framework.Plugin.Core.Util;
using log4net;
using System;
using System.Text;
using Alritec.Fwkp.BusinessObject;
/// <summary>
/// HZXXB调用封装
/// </summary>
namespace Com.Alritec.Printer.Alritec.HzxxbPrinter
{
    public class HzxxxbInterface
    {
        protected const string HZXXXB_VERSION = "HZXXBV1.0###";
        private static ILog log;

        /// <summary>
        /// The logger is set once, before the first HzxxbEncrypt call can log with it.
        /// </summary>
        static HzxxxbInterface()
        {
            log = LogUtil.GetLogger<HzxxxbInterface>();
        }

        /// <summary>
        /// Encrypts the text with the offline AES, marked with HZXXXB_VERSION.
        /// </summary>
        public static string HzxxbEncrypt(string param)
        {
            log.Info("HZXXB加密");
            return HZXXXB_VERSION + Convert.ToBase64String(Fpxx.OfflineAESEncrypt(Encoding.UTF8.GetBytes(param)));
        }
    }
}

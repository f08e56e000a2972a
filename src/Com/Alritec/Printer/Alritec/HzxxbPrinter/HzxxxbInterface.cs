using Com.Alritec.Printer.Alritec.L45Printer;
using Alritec.Framework.Plugin.Core.Util;
using log4net;
/// <summary>
/// HZXXB调用封装
/// </summary>
namespace Com.Alritec.Printer.Alritec.HzxxbPrinter
{
    public class HzxxxbInterface
    {
        /// <summary>
        /// Version tag prefixed to HZXXB payloads; the trailing hash marks are part of the value.
        /// </summary>
        protected const string HZXXXB_VERSION = "HZXXBV1.0###";
        private static ILog log;

        /// <summary>
        /// Runs once before first use, so every static member can log through the shared logger.
        /// </summary>
        static HzxxxbInterface()
        {
            log = LogUtil.GetLogger<HzxxxbInterface>();
        }

        /// <summary>
        /// Currently always returns null for any input.
        /// </summary>
        public static string HzxxbEncrypt(string param)
        {
            return null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Com.Alritec.Printer.Alritec.Util;
using log4net;
using Alritec.Framework.Plugin.Core.Util;

namespace Alritec.Printer.Alritec.Util

{
    /// <summary>
    /// Prepares per-day log file paths and a result dictionary; the save, split and delete
    /// operations do nothing.
    /// </summary>
    public class ReserveResultOfFpdy
    {
        private static ILog log = null;

        private static Dictionary<string, string> fpResult = null;
        private static string LocationPath;
        private static string PathOnly;
        private static string todayXml;
        private static string todayTXT;
        private static long logSize;
        static ReserveResultOfFpdy()
        {
            log = LogUtil.GetLogger<ReserveResultOfFpdy>();
            if (fpResult == null)
            {
                // Initial capacity 8192 only pre-sizes the dictionary; it does not cap the number
                // of entries.
                fpResult = new Dictionary<string, string>(8192);
            }
            LocationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            PathOnly = Path.Combine(LocationPath, "日志");
            // Both file names embed the date when the type is first touched, e.g.
            // fpdymsg20240115.xml; a process that runs past midnight keeps writing under the
            // earlier day's names.
            todayXml = Path.Combine(PathOnly, "fpdymsg" + DateTime.Now.Date.ToString("yyyyMMdd") + ".xml");
            todayTXT = Path.Combine(PathOnly, "fpdymsg" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt");
            // About ten million bytes.
            logSize = 10000000;
            // Runs once per process with the default type 0 and maxLog 30.
            DeleteFolder(LocationPath);
        }

        public ReserveResultOfFpdy()
        {
        }

        public static void SaveToXml(string path, Dictionary<string, string> dataList)
        {
        }

        public static void SaveToTXT(string path, Dictionary<string, string> dataList)
        {
        }

        public static void SaveToSingleTXT(string name, string value)
        {
        }

        public static void SplitLog(int type, int maxLog)
        {
        }

        public static void DeleteFolder(string dir, int type = 0, int maxLog=30)
        {
        }

        public static void saveFpResult(string fpzl, string fpdm, string fphm, string msg, SysConfig ds)
        {
        }
    }
}

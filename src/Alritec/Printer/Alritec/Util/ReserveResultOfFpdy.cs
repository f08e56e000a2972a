using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Com.Alritec.Printer.Alritec.Util;
using log4net;
using Alritec.Framework.Plugin.Core.Util;

namespace Alritec.Printer.Alritec.Util

{
    /// <summary>
    /// The print result log: today's results in fpdymsgyyyyMMdd.xml/.txt under 日志 beside the
    /// assembly, split past logSize, deleted after maxLog days.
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
            Directory.CreateDirectory(PathOnly);
            XmlOperation.SaveToXml(path, dataList);
        }

        public static void SaveToTXT(string path, Dictionary<string, string> dataList)
        {
            Directory.CreateDirectory(PathOnly);
            File.WriteAllLines(path, dataList.Select(item => item.Key + "=" + item.Value));
        }

        /// <summary>
        /// Appends one result to today's text log.
        /// </summary>
        public static void SaveToSingleTXT(string name, string value)
        {
            Directory.CreateDirectory(PathOnly);
            File.AppendAllText(todayTXT, name + "=" + value + Environment.NewLine);
        }

        /// <summary>
        /// Moves today's log (type 0 the XML, else the text) past logSize aside as
        /// fpdymsgyyyyMMdd_N, so a new one starts; then deletes the logs older than maxLog days.
        /// </summary>
        public static void SplitLog(int type, int maxLog)
        {
            string today = type == 0 ? todayXml : todayTXT;
            if (File.Exists(today) && new FileInfo(today).Length > logSize)
            {
                int n = 1;
                while (File.Exists(Path.ChangeExtension(today, null) + "_" + n + Path.GetExtension(today)))
                {
                    n++;
                }
                File.Move(today, Path.ChangeExtension(today, null) + "_" + n + Path.GetExtension(today));
                fpResult.Clear();
            }
            DeleteFolder(LocationPath, type, maxLog);
        }

        /// <summary>
        /// Deletes the logs under dir/日志 dated more than maxLog days ago.
        /// </summary>
        public static void DeleteFolder(string dir, int type = 0, int maxLog=30)
        {
            string oldest = "fpdymsg" + DateTime.Now.Date.AddDays(-maxLog).ToString("yyyyMMdd");
            if (!Directory.Exists(Path.Combine(dir, "日志")))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(Path.Combine(dir, "日志"), "fpdymsg*"))
            {
                if (string.CompareOrdinal(Path.GetFileName(file).Substring(0, 15), oldest) < 0)
                {
                    log.Info("删除日志：" + file);
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Logs one invoice's result when ds.islog is on: type 0 rewrites today's XML and text logs
        /// with all of today's results, else one line is appended to the text log.
        /// </summary>
        public static void saveFpResult(string fpzl, string fpdm, string fphm, string msg, SysConfig ds)
        {
            if (ds.islog == 0)
            {
                return;
            }
            string key = "FP" + fpdm + "_" + fphm;
            string value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + fpzl + " " + msg;
            lock (fpResult)
            {
                SplitLog(ds.type, ds.maxLog);
                if (ds.type == 0)
                {
                    fpResult[key] = value;
                    SaveToXml(todayXml, fpResult);
                    SaveToTXT(todayTXT, fpResult);
                }
                else
                {
                    SaveToSingleTXT(key, value);
                }
            }
        }
    }
}

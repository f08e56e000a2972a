/*
 * Exposes a COM-visible printing component. Initialize loads settings from SysConfig.xml in the
 * application base directory into a static config. BusinessProcess parses an XML request and runs
 * the business step only when parsing returns "0000". It then records each result entry together
 * with that config and returns the response XML. HzxxbEncrypt forwards its argument to a separate
 * encryption call. The config and the closed flag are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alritec.Printer.Alritec.Util;
using Alritec.Fwkp.BusinessObject;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Alritec.Printer.Alritec.Com
{
    /// <summary>
    /// 打印功能组件，新增接口需在IComPrinter.cs中声明，主要用于对外提供COM打印组件
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("42D5cd79-b65c-4dfc-b6e9-f905436ae17b")]
    [ProgId("Alritec.Printer.Alritec.Com.ComPrinter")]
    [ComVisible(true)]
    public class ComPrinter : IComPrinter
    {
        private log4net.ILog log = global::Alritec.Framework.Plugin.Core.Util.LogUtil.GetLogger<ComPrinter>();
        /// <summary>
        /// Set once by the static constructor to the app domain's base directory, so the config
        /// file is found beside the program and not in the working directory.
        /// </summary>
        private static string LocationPath;
        public static bool isClosed = false;
        /// <summary>
        /// Read from SysConfig.xml beside the program by Initialize; shared like isClosed.
        /// </summary>
        private static SysConfig sysConfig = new SysConfig();

        /// <summary>
        /// 打印组件初始化
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public string Initialize()
        {
            Dictionary<string, string> config;
            XmlOperation.ReadFromXml(Path.Combine(LocationPath, "SysConfig.xml"), out config);
            SysConfig read = new SysConfig();
            foreach (PropertyInfo property in typeof(SysConfig).GetProperties())
            {
                // The null check covers a read that yields no dictionary; keys with no matching
                // property are ignored, and properties with no key keep a fresh SysConfig's
                // defaults.
                if (property.CanWrite && config != null && config.ContainsKey(property.Name))
                {
                    // A value that cannot be converted to the property's type throws here, before
                    // the assignment below, so the earlier sysConfig stays in effect.
                    property.SetValue(read, Convert.ChangeType(config[property.Name], property.PropertyType));
                }
            }
            sysConfig = read;
            isClosed = false;
            return "0000";
        }

        /// <summary>
        /// 打印组件释放
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public string Dispose()
        {
            isClosed = true;
            return "0000";
        }

        /// <summary>
        /// 海南加密明文加密插件提供对外(java)调用接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string HzxxbEncrypt(string param)
        {
            return global::Com.Alritec.Printer.Alritec.HzxxbPrinter.HzxxxbInterface.HzxxbEncrypt(param);
        }

        /// <summary>
        /// IComPrinter接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public string BusinessProcess(string param)
        {
            REQUEST_COMMON_DYCOMCS dycs = new REQUEST_COMMON_DYCOMCS();
            if (dycs.fromXml(param).Equals("0000"))
            {
                dycs.Bussiness();
            }
            // This loop runs even when parsing failed, saving whatever entries dyxxList holds at
            // that point.
            foreach (DYXX dyxx in dycs.dyxxList)
            {
                ReserveResultOfFpdy.saveFpResult(dycs.SBLX, dyxx.FPDM, dyxx.FPHM, dyxx.CWDM, sysConfig);
            }
            return dycs.toXml();
        }

        static ComPrinter()
        {
            LocationPath = AppDomain.CurrentDomain.BaseDirectory;
        }
    }

    public class PrintInfo
    {
        public string InvoiceCode;
        public string InvoiceNumber;
        public string ErrorCode;
        public string ErrorMessage;
    }
}

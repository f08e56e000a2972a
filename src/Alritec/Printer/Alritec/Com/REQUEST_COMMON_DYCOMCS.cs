using System.Collections.Generic;
using Alritec.Fwkp.Print;
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.Fwkp.Print.Util;
using Alritec.Fwkp.Print.Util.QDEwm;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using Alritec.Framework.Plugin.Core;


namespace Alritec.Printer.Alritec.Com
{
    /// <summary>
    /// Holds one print request's settings and a queue of print jobs, and exposes the Interface
    /// hooks for reading, running and answering the request.
    /// </summary>
    public class REQUEST_COMMON_DYCOMCS : Interface
    {
        public string SBLX;
        public string SBURL;
        public string FPBS;
        public bool DYYL;
        public int DYCW;
        public string DYJ;
        public int XXTZ;
        public int XYTZ;
        public string YZM;
        public string FPDM;
        /// <summary>
        /// FPQH and FPZH bound the range of invoice numbers that this request covers.
        /// </summary>
        public int FPQH;
        public int FPZH;
        public int WLZS;
        public string FPDYMW;
        public byte[] fpdymwBytes;
        public string BYZD1;
        public string BYZD2;
        public string xfsh;
        public string kpjh;
        public string zdhm;

        //处理判断是否需要展示处理信息的变量。
        public bool isFirstFpxx;
        /// <summary>
        /// Set together with isFirstFpxx to decide whether progress information is shown while
        /// printing.
        /// </summary>
        public bool isShowProcessBar;

        //清单打印用，保存清单打印启始页码
        public volatile int qddyStartPageNo;
        /// <summary>
        /// Volatile, like the start page number above, so that a thread reading the list page range
        /// or default printer sees the latest value written by another thread rather than a cached
        /// one.
        /// </summary>
        public volatile int qddyEndPageNo;
        //默认打印机字段
        public volatile int defaultPrinter;

        //容器：存打印信息列表
        public LinkedList<DYXX> dyxxList = new LinkedList<DYXX>();

        public override string fromXml(string xml)
        {
            return null;
        }

        public override string Bussiness()
        {
            return null;
        }

        public override string toXml()
        {
            return null;
        }

        public string contentToXml()
        {
            return null;
        }


        /// <summary>
        /// 发票打印准备（在打印方法中，用于获取需要打印的内容，并将设定的打印内容写入XML，然后返回打印状态）
        /// </summary>
        /// <param name="fpxx"></param>
        /// <returns>打印状态</returns>
        public string printFpxx(Fpxx fpxx)
        {
            return null;
        }

        /// <summary>
        /// 红字信息表排序打印
        /// </summary>
        /// <param name="fpxx"></param>
        /// <returns></returns>
        public string printHzxxb(Fpxx fpxx)
        {
                return null;
        }

        private string checkDymwcs()
        {
            return null;
        }
        private void parseObject(object[] _args)
        {

        }
        public void parseByzd1()
        {

        }

    }
}

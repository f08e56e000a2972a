/*
 * Exposes a single static print entry that passes the request's FPDYMW value to that same
 * request's printDpptJxxxEwm method and returns whatever string it produces.
 */
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.Util;
using log4net;

namespace Com.Alritec.Printer.Alritec.PdfPrinter
{
    /// <summary>
    /// 电子票通接信二维码打印实现类
    /// </summary>
    public class DpptJxewmPrinter
    {
        private static readonly ILog log = global::Alritec.Framework.Plugin.Core.Util.LogUtil.GetLogger<DpptJxewmPrinter>();
        /**
         * 电子票通接信得到信息后打印的方法
         * */
        public static string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            return dycs.printDpptJxxxEwm(dycs.FPDYMW);
        }
    }
}

/*
 * Prints one roll-paper invoice per request: the request's bytes become invoice data, an LxfpPrint
 * layout built from the request's settings does the printing, and the outcome is recorded back on
 * the request.
 */
using Alritec.Fwkp.Print.Projects.Lxfp;
using Alritec.Printer;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.LxfpPrinter;
using log4net;
using System.Text;
using System.Windows.Forms;
using Alritec.Framework.Plugin.Core.Util;
using Alritec.Fwkp.BusinessObject;



namespace Alritec.Printer.Alritec.LxfpPrinter
{
    public class LxfpPrinter
    {
        private static ILog log = LogUtil.GetLogger<LxfpPrinter>();
        /// <summary>
        /// Prints the invoice carried in the request on the roll-paper layout.
        /// </summary>
        public static string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            // fpdymwBytes is read as UTF-8 text before Fpxx deserializes it.
            Fpxx fpxx = Fpxx.DeSeriealize_Printer(Encoding.UTF8.GetString(dycs.fpdymwBytes));
            log.Info("卷式发票打印：" + fpxx.fpdm + "_" + fpxx.fphm);
            // print runs first, and its result is passed to addDyxx together with fpdm and fphm.
            return dycs.addDyxx(fpxx.fpdm, fpxx.fphm, dycs.print(new LxfpPrint(dycs.DYJ, dycs.XXTZ, dycs.XYTZ, dycs.DYYL), fpxx, null));
        }
    }
}

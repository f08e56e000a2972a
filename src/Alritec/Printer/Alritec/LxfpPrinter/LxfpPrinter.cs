using Alritec.Fwkp.Print.Projects.Lxfp;
using Alritec.Printer;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.LxfpPrinter;
using log4net;
using System.Windows.Forms;
using Alritec.Framework.Plugin.Core.Util;
using Alritec.Fwkp.BusinessObject;



namespace Alritec.Printer.Alritec.LxfpPrinter
{
    /// <summary>
    /// Static entry point for roll-paper invoice printing; callers need no instance.
    /// </summary>
    public class LxfpPrinter
    {
        /// <summary>
        /// One logger, named for this class, shared by all calls.
        /// </summary>
        private static ILog log = LogUtil.GetLogger<LxfpPrinter>();
        public static string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            return null;
        }
    }
}

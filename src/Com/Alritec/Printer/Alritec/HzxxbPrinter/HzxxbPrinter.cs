using Newtonsoft.Json;
using System;
using Alritec.Printer.Alritec.Com;

namespace Com.Alritec.Printer.Alritec.HzxxbPrinter
{
    public class HzxxbPrinter : HzxxxbInterface
    {
        /// <summary>
        /// Always returns null here, whatever request it is given.
        /// </summary>
        public static String print(REQUEST_COMMON_DYCOMCS dycs)
        {
            return  null;
        }
    }

}

/*
 * Prints a red-letter information form: the request's fpdymwBytes are read as UTF-8 and
 * deserialized into an Fpxx. That invoice is printed through printHzxxb and recorded by addDyxx
 * under its fpdm and fphm.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.Com;

namespace Com.Alritec.Printer.Alritec.HzxxbPrinter
{
    public class HzxxbPrinter : HzxxxbInterface
    {
        /// <summary>
        /// Prints the red-letter information form carried in the request.
        /// </summary>
        public static String print(REQUEST_COMMON_DYCOMCS dycs)
        {
            Fpxx fpxx = Fpxx.DeSeriealize_Printer(Encoding.UTF8.GetString(dycs.fpdymwBytes));
            return dycs.addDyxx(fpxx.fpdm, fpxx.fphm, dycs.printHzxxb(fpxx));
        }
    }

}

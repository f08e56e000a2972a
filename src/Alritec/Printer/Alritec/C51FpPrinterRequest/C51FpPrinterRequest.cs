/*
 * Request type for single printing at /C51FpPrinter, carrying FPDYMW and DYJ, plus the response
 * type that all three print routes return.
 */
using Alritec.FTaxBase;
using Com.Alritec.Fwkp.Print.Printer;
using log4net;
using Newtonsoft.Json;
using ServiceStack;

namespace Alritec.Printer.Alritec.C51FpPrinterRequest
{
    //发票打印接口
    [Route("/C51FpPrinter")]	
    public class Alritec51FpPrinterRequest:IReturn<Alritec51FpPrinterResponse>
    {
        public Alritec51FpPrinterRequest() { }
        public FpPrinterRequest request { get; set; }
    }

    /// <summary>
    /// Content holds the unchanged string that ComPrinter.BusinessProcess returns.
    /// </summary>
    public class Alritec51FpPrinterResponse
    {
        public string Content { get; set; }

    }
}

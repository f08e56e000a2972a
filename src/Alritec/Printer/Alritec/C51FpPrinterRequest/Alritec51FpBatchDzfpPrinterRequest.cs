/*
 * Request type routed at /C51FpBatchDzfpPrinter; C51Printer prints its batch fields with SBLX
 * always set to PDF.
 */
using Com.Alritec.Fwkp.Print.Printer;
using ServiceStack;

namespace Alritec.Printer.Alritec.C51FpPrinterRequest
{
    //打印电子发票接口

    [Route("/C51FpBatchDzfpPrinter")]
    public class Alritec51FpBatchDzfpPrinterRequest : IReturn<Alritec51FpPrinterResponse>
    {
        public Alritec51FpBatchDzfpPrinterRequest() { }
        public FpBatchPrinterRequest request { get; set; }
    }
}

/*
 * Request type routed at /C51FpBatchPrinter; C51Printer prints its batch fields using the SBLX
 * value the caller supplies.
 */
using Com.Alritec.Fwkp.Print.Printer;
using ServiceStack;

namespace Alritec.Printer.Alritec.C51FpPrinterRequest
{
    //批量打印接口
    [Route("/C51FpBatchPrinter")]
    public class Alritec51FpBatchPrinterRequest : IReturn<Alritec51FpPrinterResponse>
    {
        public Alritec51FpBatchPrinterRequest() { }
        public FpBatchPrinterRequest request { get; set; }
    }
}

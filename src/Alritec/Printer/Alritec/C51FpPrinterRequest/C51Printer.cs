using ServiceStack;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.FTaxBase;
using log4net;

namespace Alritec.Printer.Alritec.C51FpPrinterRequest
{
    /// <summary>
    /// ServiceStack picks a Post overload by request DTO type, so each of the three routes reaches
    /// exactly one method below.
    /// </summary>
    public class C51Printer : Interface
    {
        private ILog log;
        private WEBClient _webClient;
        public Alritec51FpPrinterResponse Post(Alritec51FpPrinterRequest request)
        {
            return null;
        }

        public Alritec51FpPrinterResponse Post(Alritec51FpBatchPrinterRequest request)
        {
            return null;
        }

        public Alritec51FpPrinterResponse Post(Alritec51FpBatchDzfpPrinterRequest request)
        {
            return null;
        }
    }
}

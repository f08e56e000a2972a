/*
 * Turns each of the three print requests into a REQUEST_COMMON_DYCOMCS XML element and passes its
 * text to ComPrinter.BusinessProcess, returning that string as Content. Single printing sends only
 * FPDYMW and DYJ; both batch routes share one builder and differ only in SBLX.
 */
using ServiceStack;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.FTaxBase;
using log4net;
using System.Xml.Linq;
using Alritec.Printer.Alritec.Com;
using Com.Alritec.Fwkp.Print.Printer;

namespace Alritec.Printer.Alritec.C51FpPrinterRequest
{
    public class C51Printer : Interface
    {
        private ILog log;
        private WEBClient _webClient;
        public Alritec51FpPrinterResponse Post(Alritec51FpPrinterRequest request)
        {
            // A null inner request throws NullReferenceException here, as it does in both batch
            // overloads.
            return print(new XElement("REQUEST_COMMON_DYCOMCS", new XElement("FPDYMW", request.request.FPDYMW), new XElement("DYJ", request.request.DYJ)));
        }

        public Alritec51FpPrinterResponse Post(Alritec51FpBatchPrinterRequest request)
        {
            return print(batch(request.request, request.request.SBLX));
        }

        public Alritec51FpPrinterResponse Post(Alritec51FpBatchDzfpPrinterRequest request)
        {
            // The caller's SBLX is ignored; "PDF" replaces it.
            return print(batch(request.request, "PDF"));
        }

        /// <summary>
        /// WLZS is fixed at 1. A null field gives an empty element, such as &lt;SBURL /&gt;, rather
        /// than leaving the element out.
        /// </summary>
        private static XElement batch(FpBatchPrinterRequest request, string sblx)
        {
            return new XElement("REQUEST_COMMON_DYCOMCS", new XElement("SBLX", sblx), new XElement("SBURL", request.SBURL), new XElement("FPDM", request.FPDM),
                new XElement("FPQH", request.FPQH), new XElement("FPZH", request.FPZH), new XElement("WLZS", 1), new XElement("DYJ", request.DYJ));
        }

        /// <summary>
        /// Prints through the COM class; Content is its answer.
        /// </summary>
        private static Alritec51FpPrinterResponse print(XElement dycs)
        {
            Alritec51FpPrinterResponse response = new Alritec51FpPrinterResponse();
            // ToString yields indented XML with no declaration, e.g. <REQUEST_COMMON_DYCOMCS>
            // wrapping <FPDYMW>…</FPDYMW> and <DYJ>…</DYJ>.
            response.Content = new ComPrinter().BusinessProcess(dycs.ToString());
            return response;
        }
    }
}

/*
 * Each test sends a request through Env.Process, which runs a fresh ComPrinter's BusinessProcess,
 * and checks two things: the answer XML, meaning the overall CWDM and one FPHM:CWDM pair per DYXX,
 * and the pages the PDF queue produced while the request ran, as read back by Env.Printed. Further
 * tests cover HzxxbEncrypt and the same service served over HTTP by AlritecHttpServer.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Alritec.Printer.Alritec.Com;
using Com.Alritec.Printer.Alritec.Http;
using Xunit;

namespace Alritec.Printer.Tests
{
    public class CoreTests
    {
        [Fact]
        public void InvoiceCarriedInTheRequestIsPrinted()
        {
            XElement answer = null;
            // The invoice travels inside the request as an FPDYMW built from invoice1.json, so no
            // device is involved, and Env.Process sends the page to the PDF printer.
            List<string> pages = Env.Printed(() => answer = Env.Process("<FPDYMW>" + Env.Fpdymw("invoice1.json") + "</FPDYMW>"));

            Assert.Equal("0000", (string)answer.Element("CWDM"));
            Assert.Equal(new[] { "00000001:0000" }, Env.Codes(answer));
            Assert.Equal("011001900111", (string)answer.Element("DYXX").Element("FPDM"));
            string page = Assert.Single(pages);
            Assert.Contains("011001900111", page);
            Assert.Contains("00000001", page);
            Assert.Contains("Buyer1", page);
            Assert.Contains("价税合计 113.00", page);
        }

        [Fact]
        public void BadRequestsAnswerAnErrorAndPrintNothing()
        {
            string fpdymw = "<FPDYMW>" + Env.Fpdymw("invoice1.json") + "</FPDYMW>";
            List<XElement> answers = new List<XElement>();
            List<string> pages = Env.Printed(() =>
            {
                answers.Add(Env.Process("<FPDYMW></FPDYMW>"));
                answers.Add(Env.Process("<FPDYMW>bm90IGEgbWVzc2FnZQ==</FPDYMW>"));
                answers.Add(Env.Process("<WLZS>x</WLZS>"));
                answers.Add(Env.Process("<SBLX>XYZ</SBLX>" + fpdymw));
                answers.Add(Env.Process("<DYJ>NoSuchPrinter</DYJ>" + fpdymw));
            });

            // In order, the answers expect: an empty FPDYMW gives 0001, the Base64 value gives
            // 0001, a request with WLZS but no invoice gives 0001, an unknown SBLX gives 0003, and
            // a printer name that does not exist gives 0005.
            Assert.Equal(new[] { "0001", "0001", "0001", "0003", "0005" }, answers.ConvertAll(a => (string)a.Element("CWDM")));
            // Only the printer failure is expected to reach a per-invoice entry; the other four
            // are refused before any invoice is listed.
            Assert.Equal(new[] { "00000001:0005" }, Env.Codes(answers[4]));
            Assert.Empty(pages);
        }

        [Fact]
        public void DisposeStopsABatchAndInitializeResumesIt()
        {
            string range = "<SBLX>SDK</SBLX><SBURL>" + Env.Device + "</SBURL><FPDM>011001900111</FPDM><FPQH>1</FPQH><FPZH>2</FPZH><WLZS>1</WLZS>";
            ComPrinter com = new ComPrinter();
            XElement stopped = null, resumed = null;
            try
            {
                // Env.Process builds its own ComPrinter, so the test expects the stop set by
                // Dispose on this instance to reach that one too; Initialize in finally restores
                // printing even when an assertion fails, so later tests still print.
                com.Dispose();
                Assert.Empty(Env.Printed(() => stopped = Env.Process(range)));
            }
            finally
            {
                com.Initialize();
            }
            Assert.Equal(2, Env.Printed(() => resumed = Env.Process(range)).Count);

            // The stopped request lists no invoices at all, rather than listing them with an error
            // code.
            Assert.Empty(Env.Codes(stopped));
            Assert.Equal(new[] { "00000001:0000", "00000002:0000" }, Env.Codes(resumed));
        }

        [Fact]
        public void HzxxbEncryptMarksTheVersionAndDependsOnTheText()
        {
            // The two texts differ in one character, and the test expects both to keep the version
            // prefix yet encrypt to different strings.
            string a = new ComPrinter().HzxxbEncrypt("红字信息表A");
            string b = new ComPrinter().HzxxbEncrypt("红字信息表B");

            Assert.StartsWith("HZXXBV1.0###", a);
            Assert.StartsWith("HZXXBV1.0###", b);
            Assert.NotEqual(a, b);
        }

        [Fact]
        public void HttpServerAnswersPostAndGet()
        {
            // Env.Start picks a free port and runs listen on a background thread.
            string url = "http://localhost:" + Env.Start(port => new AlritecHttpServer("localhost", port).listen()) + "/";
            WebClient client = new WebClient();

            // A caller that gives up before a slow device answers: its answer is dropped and the service goes on.
            int slow = Env.Start(port => { TcpListener device = new TcpListener(IPAddress.Loopback, port); device.Start(); using (device.AcceptTcpClient()) Thread.Sleep(2000); });
            // The slow device accepts the connection and holds it for 2 s without answering, so
            // this caller's 500 ms timeout ends in a WebException; the 2.5 s sleep lets the device
            // close and the server finish the dropped request before the next requests show that
            // it still answers.
            HttpWebRequest impatient = (HttpWebRequest)WebRequest.Create(url);
            impatient.Method = "POST";
            impatient.Timeout = 500;
            using (StreamWriter body = new StreamWriter(impatient.GetRequestStream()))
                body.Write("<REQUEST_COMMON_DYCOMCS><SBLX>A9</SBLX><SBURL>localhost:" + slow + "</SBURL><FPDM>011001900111</FPDM><FPQH>1</FPQH><FPZH>1</FPZH></REQUEST_COMMON_DYCOMCS>");
            Assert.Throws<WebException>(() => impatient.GetResponse());
            Thread.Sleep(2500);

            XElement answer = null;
            Env.Printed(() => answer = XElement.Parse(client.UploadString(url, "<REQUEST_COMMON_DYCOMCS><DYJ>PDF</DYJ><FPDYMW>" + Env.Fpdymw("invoice2.json") + "</FPDYMW></REQUEST_COMMON_DYCOMCS>")));
            // A GET with param is expected to answer HzxxbEncrypt of that value as plain text.
            string encrypted = client.DownloadString(url + "?param=abc");
            // A request that fails inside still gets its (empty) answer rather than a hung connection.
            string failed = client.UploadString(url, "<REQUEST_COMMON_DYCOMCS><FPDYMW>" + Stubs.DeviceServer.Fpdymw("not an invoice") + "</FPDYMW></REQUEST_COMMON_DYCOMCS>");
            string other = client.UploadString(url, "PUT", "");

            Assert.Equal(new[] { "00000002:0000" }, Env.Codes(answer));
            Assert.Equal(new ComPrinter().HzxxbEncrypt("abc"), encrypted);
            Assert.Equal("", failed);
            Assert.Equal("", other);
        }
    }
}

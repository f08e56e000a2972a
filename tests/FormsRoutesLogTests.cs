/*
 * Drives the printer end to end through the shared Env helpers. XML requests go through
 * Env.Process, and JSON requests go through an AlritecHttpServer started on a local port.
 * Env.Printed collects the text of each page printed while its action runs, and Env.Codes reduces
 * a reply to strings that are compared with expected values. The logging test rewrites
 * SysConfig.xml and calls ComPrinter.Initialize each time so the islog setting takes effect, then
 * restores the shipped file in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Linq;
using Alritec.Printer.Alritec.Com;
using Com.Alritec.Printer.Alritec.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Alritec.Printer.Tests
{
    public class FormsRoutesLogTests
    {
        [Fact]
        public void RollPaperAndRedLetterFormPrintTheirLines()
        {
            // These are declared outside the lambda so the replies are still available afterwards,
            // because Env.Printed returns only the pages.
            XElement lxfp = null, hzxxb = null;
            List<string> pages = Env.Printed(() =>
            {
                lxfp = Env.Process("<SBLX>LXFP</SBLX><FPDYMW>" + Env.Fpdymw("invoice2.json") + "</FPDYMW>");
                hzxxb = Env.Process("<SBLX>HZXXB</SBLX><FPDYMW>" + Env.Fpdymw("hzxxb1.json") + "</FPDYMW>");
            });

            // Each request carries one form, so each reply holds a single entry.
            Assert.Equal(new[] { "00000002:0000" }, Env.Codes(lxfp));
            Assert.Equal(new[] { "00000001:0000" }, Env.Codes(hzxxb));
            Assert.Equal(2, pages.Count);
            Assert.Contains("价税合计 213.00", pages[0]);
            Assert.Contains("HZ661100", pages[1]);
            // IndexOf returns -1 for a missing item, so office > 0 proves it is present, and the
            // chain checks that the three item lines keep their order on the page.
            int office = pages[1].IndexOf("办公用品"), ink = pages[1].IndexOf("墨盒"), paper = pages[1].IndexOf("打印纸");
            Assert.True(office > 0 && office < ink && ink < paper, pages[1]);
        }

        [Fact]
        public void C51RoutesPrintWhatTheyNameAndABadBodyAnswersAnError()
        {
            // The trailing slash lets route names be appended directly to the URL.
            string url = "http://localhost:" + Env.Start(port => new AlritecHttpServer("localhost", port).listen()) + "/";
            WebClient client = new WebClient { Encoding = System.Text.Encoding.UTF8 };
            string batch = "{\"request\":{\"SBLX\":\"SDK\",\"SBURL\":\"" + Env.Device + "\",\"FPDM\":\"011001900111\",\"FPQH\":1,\"FPZH\":2,\"DYJ\":\"PDF\"}}";
            // A reply is JSON whose Content field holds the XML result as a string, so post parses
            // both layers.
            Func<string, string, XElement> post = (route, body) => XElement.Parse((string)JObject.Parse(client.UploadString(url + route, body))["Content"]);
            XElement single = null, many = null, dzfp = null;
            List<string> pages = Env.Printed(() =>
            {
                single = post("C51FpPrinter", "{\"request\":{\"FPDYMW\":\"" + Env.Fpdymw("invoice3.json") + "\",\"DYJ\":\"PDF\"}}");
                many = post("C51FpBatchPrinter", batch);
                // The same batch narrowed to FPZH 1 covers only the first number, so one code is
                // expected.
                dzfp = post("C51FpBatchDzfpPrinter", batch.Replace("\"FPZH\":2", "\"FPZH\":1"));
            });

            Assert.Equal(new[] { "00000003:0000" }, Env.Codes(single));
            Assert.Equal(new[] { "00000001:0000", "00000002:0000" }, Env.Codes(many));
            Assert.Equal(new[] { "00000001:0000" }, Env.Codes(dzfp));
            Assert.Equal(3, pages.Count); // and the PDF's two pages, images without text
            // Both a malformed body and an empty JSON object answer CWDM 0001 instead of raising
            // an exception.
            Assert.Equal("0001", (string)post("C51FpPrinter", "not json").Element("CWDM"));
            Assert.Equal("0001", (string)post("C51FpBatchPrinter", "{}").Element("CWDM"));
        }

        [Fact]
        public void PrintResultsAreLoggedWhenIslogIsOnAndOldLogsDeleted()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "日志");
            string today = Path.Combine(dir, "fpdymsg" + DateTime.Now.ToString("yyyyMMdd"));
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysConfig.xml");
            string shipped = File.ReadAllText(config);
            string range = "<SBLX>A9</SBLX><SBURL>" + Env.Device + "</SBURL><FPDM>011001900111</FPDM><FPQH>2</FPQH><FPZH>3</FPZH>";
            Directory.CreateDirectory(dir);
            // This seeds a log with an old date stamp so the test can check that logging removes
            // it.
            File.WriteAllText(Path.Combine(dir, "fpdymsg20000101.xml"), "<Feep/>");
            // Today's logs are cleared first so that any log found afterwards comes from this run.
            foreach (string file in new[] { today + ".xml", today + ".txt" }) File.Delete(file);
            try
            {
                // Logging is turned off and Initialize rereads the config, so the next print
                // should write no text log.
                File.WriteAllText(config, shipped.Replace("<islog>1</islog>", "<islog>0</islog>"));
                new ComPrinter().Initialize();
                Env.Printed(() => Env.Process(range));
                Assert.False(File.Exists(today + ".txt"));

                File.WriteAllText(config, shipped);
                new ComPrinter().Initialize();
                Env.Printed(() => Env.Process(range));
                // A code that is no element name can't go into the XML log, which keeps what it holds.
                Env.Process(range.Replace("011001900111", "0110 01900111"));
            }
            finally
            {
                // The shipped config is restored and reloaded even when an assertion fails, so
                // other tests keep logging on.
                File.WriteAllText(config, shipped);
                new ComPrinter().Initialize();
            }

            // The range from FPQH 2 to FPZH 3 should log one entry for each number.
            string text = File.ReadAllText(today + ".txt");
            Assert.Contains("FP011001900111_00000002=", text);
            Assert.Contains("FP011001900111_00000003=", text);
            Assert.Contains("FP011001900111_00000003", File.ReadAllText(today + ".xml"));
            Assert.False(File.Exists(Path.Combine(dir, "fpdymsg20000101.xml")));
        }
    }
}

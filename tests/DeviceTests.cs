/*
 * Tests that print a range of invoice numbers through the SDK, A9 and L45 device types, all served
 * by DeviceServer at Env.Device, and that check each number's code and the text of its page.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace Alritec.Printer.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// BYZD1 carries the seller and terminal for the L45 login; its ampersand is escaped
        /// because it sits inside XML. The default seller is expected to hold invoices on the
        /// device, and the refusal test passes UNKNOWN instead.
        /// </summary>
        private static string Range(string sblx, string device, int from, int to, string seller = "91310000MA1K00001X", int wlzs = 1)
        {
            return "<SBLX>" + sblx + "</SBLX><SBURL>" + device + "</SBURL><FPDM>011001900111</FPDM><FPQH>" + from + "</FPQH><FPZH>" + to
                + "</FPZH><WLZS>" + wlzs + "</WLZS><BYZD1>xfsh=" + seller + "&amp;zdhm=001</BYZD1>";
        }

        [Theory]
        [InlineData("SDK", 1)]
        [InlineData("SDK", 3)] // the whole range in one device call
        [InlineData("A9", 1)]
        [InlineData("L45", 1)]
        public void DevicePrintsEachInvoiceOfTheRange(string sblx, int wlzs)
        {
            XElement answer = null;
            List<string> pages = Env.Printed(() => answer = Env.Process(Range(sblx, Env.Device, 1, 3, wlzs: wlzs)));

            Assert.Equal("0000", (string)answer.Element("CWDM"));
            Assert.Equal(new[] { "00000001:0000", "00000002:0000", "00000003:0000" }, Env.Codes(answer));
            Assert.Equal(3, pages.Count);
            for (int i = 1; i <= 3; i++)
            {
                // Env.Printed orders the pages by job number, so page i belongs to number i; for
                // example, invoice 2 is expected to show 价税合计 213.00.
                Assert.Contains("发票号码 0000000" + i, pages[i - 1]);
                Assert.Contains("价税合计 " + i + "13.00", pages[i - 1]);
            }
        }

        [Fact]
        public void MissingInvoicesAnswer0009()
        {
            XElement sdk = null, a9 = null;
            List<string> pages = Env.Printed(() =>
            {
                sdk = Env.Process(Range("SDK", Env.Device, 3, 5));
                a9 = Env.Process(Range("A9", Env.Device, 3, 5));
            });

            // The SDK loop stops at its first missing number; A9 and L45 answer every number.
            Assert.Equal(new[] { "00000003:0000", "00000004:0009" }, Env.Codes(sdk));
            // A9 is also expected to report 0009 overall, since at least one number is missing.
            Assert.Equal(new[] { "00000003:0000", "00000004:0009", "00000005:0009" }, Env.Codes(a9));
            Assert.Equal("0009", (string)a9.Element("CWDM"));
            // One page from SDK and one from A9, both for number 3.
            Assert.Equal(2, pages.Count);
        }

        [Fact]
        public void DeviceNotRunningOrLoginRefusedPrintsNothing()
        {
            // The action serves nothing, so the probed port has no listener and every connection
            // is refused, which is expected as 0007.
            string down = "localhost:" + Env.Start(port => { });
            List<XElement> answers = new List<XElement>();
            List<string> pages = Env.Printed(() =>
            {
                answers.Add(Env.Process(Range("SDK", down, 1, 1)));
                answers.Add(Env.Process(Range("A9", down, 1, 1)));
                answers.Add(Env.Process(Range("L45", down, 1, 1)));
                // The device is up, but no invoice has seller UNKNOWN, so DeviceServer answers the
                // login with an empty object, expected as 0010.
                answers.Add(Env.Process(Range("L45", Env.Device, 1, 1, "UNKNOWN")));
            });

            Assert.Equal(new[] { "0007", "0007", "0007", "0010" }, answers.ConvertAll(a => (string)a.Element("CWDM")));
            Assert.All(answers, a => Assert.Empty(a.Elements("DYXX")));
            Assert.Empty(pages);
        }
    }
}

/*
 * Tests for electronic invoices: PDF and OFD files fetched from the device, local image files, and
 * the ticket QR code. Their pages are images, so Env.Printed reads them with tesseract OCR or with
 * zbarimg.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Alritec.Printer.Tests
{
    public class ElectronicTests
    {
        [Fact]
        public void PdfPagesAndOfdArePrintedAndAMissingFileAnswersAnError()
        {
            XElement pdf = null, ofd = null;
            string device = "<SBLX>PDF</SBLX><SBURL>" + Env.Device + "</SBURL><FPDM>011001900111</FPDM>";
            List<string> pages = Env.Printed(() =>
            {
                // Number 1 is expected to print as a two-page PDF, while number 2 has no PDF and
                // answers 0009.
                pdf = Env.Process(device + "<FPQH>1</FPQH><FPZH>2</FPZH>");
                // FPBS selects the OFD file for number 2, which prints as one page.
                ofd = Env.Process(device + "<FPBS>OFD</FPBS><FPQH>2</FPQH><FPZH>2</FPZH>");
            }, "tesseract");

            Assert.Equal(new[] { "00000001:0000", "00000002:0009" }, Env.Codes(pdf));
            Assert.Equal(new[] { "00000002:0000" }, Env.Codes(ofd));
            Assert.Equal(new[] { "INVOICE PAGE ONE 011001900111", "INVOICE PAGE TWO 00000001", "OFD" }, pages);
        }

        [Fact]
        public void ImagesPrintOneAPageAndAMissingOneAnswersAnError()
        {
            // Each image carries large text, IMAGE 1 or IMAGE 2, so that OCR can read it back from
            // the printed page.
            string[] files = { Path.GetTempFileName(), Path.GetTempFileName() };
            for (int i = 0; i < 2; i++)
            {
                using (Bitmap image = new Bitmap(600, 200))
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.DrawString("IMAGE " + (i + 1), new Font("DejaVu Sans", 40), Brushes.Black, 20, 50);
                    image.Save(files[i]);
                }
            }
            XElement printed = null, missing = null;
            List<string> pages = Env.Printed(() =>
            {
                // For IMAGE, FPDYMW is a comma-separated list of file paths.
                printed = Env.Process("<SBLX>IMAGE</SBLX><FPDYMW>" + string.Join(",", files) + "</FPDYMW>");
                missing = Env.Process("<SBLX>IMAGE</SBLX><FPDYMW>" + files[0] + ",/no/such.png</FPDYMW>");
            }, "tesseract");

            Assert.Equal("0000", (string)printed.Element("CWDM"));
            Assert.Equal("0001", (string)missing.Element("CWDM"));
            // Only the first request's two pages appear: the request with a missing path prints
            // nothing, not even its existing first file.
            Assert.Equal(new[] { "IMAGE 1", "IMAGE 2" }, pages);
        }

        [Fact]
        public void EticketQrCodeDecodesToItsInformation()
        {
            XElement answer = null, empty = null;
            List<string> codes = Env.Printed(() =>
            {
                answer = Env.Process("<SBLX>DPPTJXEWM</SBLX><FPDYMW>" + Env.Fpdymw("invoice3.json") + "</FPDYMW>");
                empty = Env.Process("<SBLX>DPPTJXEWM</SBLX><FPDYMW></FPDYMW>");
            }, "zbarimg");

            Assert.Equal(new[] { "00000003:0000" }, Env.Codes(answer));
            Assert.Equal("0001", (string)empty.Element("CWDM"));
            // The QR code is expected to decode to the trimmed JSON text of invoice3.json.
            Assert.Equal(new[] { File.ReadAllText(Path.Combine(Env.Data, "invoice3.json")).Trim() }, codes);
        }
    }
}

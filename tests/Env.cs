/*
 * Shared test helpers. The first use of Env starts one DeviceServer over stubs/data for the whole
 * run. Requests are wrapped and sent through ComPrinter, and output is captured by comparing the
 * CUPS-PDF output folder before and after an action. Tests run one at a time because that folder
 * and the lpstat queue are global.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Alritec.Printer.Alritec.Com;
using Alritec.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alritec.Printer.Tests
{
    /// <summary>The device stand-in over stubs/data, the CUPS PDF queue's output and the requests.</summary>
    public static class Env
    {
        public const string Out = "/var/spool/cups-pdf/out";
        /// <summary>
        /// Four levels up from the test binaries, into the stubs/data folder.
        /// </summary>
        public static readonly string Data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/data"));
        /// <summary>
        /// The static initializer runs once, so every test shares this one device thread.
        /// </summary>
        public static readonly string Device = "localhost:" + Start(port => DeviceServer.Serve(port, Data));

        /// <summary>Runs serve on a free port in the background and returns the port.</summary>
        public static int Start(Action<int> serve)
        {
            // Port 0 lets the system pick a free port. The probe is stopped so that serve can bind
            // the port, and the 500 ms sleep gives serve time to start listening before callers
            // connect.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new Thread(() => serve(port)) { IsBackground = true }.Start();
            Thread.Sleep(500);
            return port;
        }

        public static string Fpdymw(string file)
        {
            return DeviceServer.Fpdymw(File.ReadAllText(Path.Combine(Data, file)));
        }

        public static XElement Process(string fields)
        {
            // Every request gets DYJ PDF. Fields that carry their own DYJ come before this one,
            // and the printer-failure test expects that earlier DYJ to count.
            return XElement.Parse(new ComPrinter().BusinessProcess("<REQUEST_COMMON_DYCOMCS>" + fields + "<DYJ>PDF</DYJ></REQUEST_COMMON_DYCOMCS>"));
        }

        public static string[] Codes(XElement answer)
        {
            return answer.Elements("DYXX").Select(d => (string)d.Element("FPHM") + ":" + (string)d.Element("CWDM")).ToArray();
        }

        /// <summary>The text of each page that CUPS printed while act ran; read by OCR, or by zbarimg
        /// for a QR code, where the page is an image.</summary>
        public static List<string> Printed(Action act, string reader = null)
        {
            HashSet<string> before = new HashSet<string>(Directory.GetFiles(Out));
            act();
            // Waits up to 150 × 200 ms = 30 s for lpstat -o to show an empty queue.
            for (int i = 0; i < 150 && Run("lpstat", "-o") != ""; i++) Thread.Sleep(200);
            // New files are sorted by the number between the last underscore and .pdf, parsed as
            // an integer, so job 10 comes after job 9.
            return Directory.GetFiles(Out).Where(f => !before.Contains(f))
                .OrderBy(f => int.Parse(f.Substring(f.LastIndexOf('_') + 1).Replace(".pdf", "")))
                .SelectMany(f => reader == null ? Run("pdftotext", "-layout \"" + f + "\" -").Split('\f').Where(p => p.Trim() != "") : Read(f, reader)).ToList();
        }

        private static IEnumerable<string> Read(string pdf, string reader)
        {
            // A unique prefix lets the search below find only the PNGs made by this call.
            string prefix = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Run("pdftoppm", "-r 150 -png \"" + pdf + "\" " + prefix);
            foreach (string png in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(prefix) + "*.png").OrderBy(f => f))
            {
                // zbarimg -q --raw prints only the decoded data, and tesseract with - writes its
                // text to standard output. Each PNG is deleted only after its text has been taken,
                // as the lazy iterator is enumerated.
                yield return Run(reader, (reader == "zbarimg" ? "-q --raw " : "") + png + (reader == "tesseract" ? " -" : "")).Trim();
                File.Delete(png);
            }
        }

        public static string Run(string command, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(command, args) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
            {
                // Standard error is drained asynchronously, so a full error pipe cannot stall the
                // process while standard output is read to its end.
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}

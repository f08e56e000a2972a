// Stand-in for the tax devices' HTTP services (SDK, A9, L45 and their invoice files), and the
// invoicing software's step that turns an invoice data file into its FPDYMW text.
//   Alritec.Stubs.exe device PORT DATADIR   serves the invoices (*.json, one Fpxx each) and files of DATADIR
//   Alritec.Stubs.exe fpdymw FILE.json       prints the FPDYMW of that invoice
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Alritec.Fwkp.BusinessObject;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alritec.Stubs
{
    public class DeviceServer
    {
        private static readonly Encoding Gbk = Encoding.GetEncoding("GBK");

        public static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "fpdymw")
            {
                Console.WriteLine(Fpdymw(File.ReadAllText(args[1])));
                return;
            }
            if (args.Length != 3 || args[0] != "device")
            {
                Console.Error.WriteLine("usage: Alritec.Stubs.exe device PORT DATADIR | fpdymw FILE.json");
                Environment.Exit(2);
            }
            Serve(int.Parse(args[1]), args[2]);
        }

        public static string Fpdymw(string invoiceText)
        {
            return Convert.ToBase64String(Fpxx.OfflineAESEncrypt(Encoding.UTF8.GetBytes(invoiceText)));
        }

        /// <summary>Answers requests on localhost:port until the process ends.</summary>
        public static void Serve(int port, string dataDir)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Gbk).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(Answer(context.Request.Url, body, dataDir));
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private static string Answer(Uri url, string body, string dataDir)
        {
            string[] files = Directory.GetFiles(dataDir, "*.json").OrderBy(f => f).ToArray(); // by name, so a range answers in number order
            List<string> texts = files.Select(File.ReadAllText).ToList();
            List<Fpxx> invoices = texts.Select(Fpxx.DeSeriealize_Printer).ToList();
            switch (url.AbsolutePath)
            {
                case "/Dyservice.action":
                case "/L45/fpxx":
                    // SDK and L45: Base64 of a REQUEST_COMMON_DYCOMCS query; L45 also needs its login key.
                    XmlDocument query = new XmlDocument();
                    query.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(body)));
                    XmlElement q = query.DocumentElement;
                    string seller = null;
                    if (url.AbsolutePath == "/L45/fpxx")
                    {
                        seller = Login(Uri.UnescapeDataString(url.Query.Replace("?key=", "")), invoices);
                        if (seller == null) return Base64Gbk("<RESPONSE_COMMON_DYCOMCS><CWDM>0010</CWDM></RESPONSE_COMMON_DYCOMCS>");
                    }
                    StringBuilder xml = new StringBuilder("<RESPONSE_COMMON_DYCOMCS>");
                    for (int i = 0; i < invoices.Count; i++)
                    {
                        if (Matches(invoices[i], q["FPDM"].InnerText, q["FPQH"].InnerText, q["FPZH"].InnerText)
                            && (seller == null || invoices[i].xfsh == seller))
                        {
                            xml.Append("<REQUEST_COMMON_DYCOMCS><FPDYMW>" + Fpdymw(texts[i]) + "</FPDYMW></REQUEST_COMMON_DYCOMCS>");
                        }
                    }
                    return Base64Gbk(xml + "</RESPONSE_COMMON_DYCOMCS>");
                case "/A9/query":
                    XElement a9 = XElement.Parse(body);
                    XElement response = new XElement("Response");
                    foreach (Fpxx fpxx in invoices.Where(f => Matches(f, (string)a9.Element("TypeCode"), (string)a9.Element("StartNO"), (string)a9.Element("EndNO"))))
                    {
                        XElement invoice = new XElement("Invoice");
                        foreach (FieldInfo f in typeof(Fpxx).GetFields().Where(f => f.FieldType == typeof(string)))
                        {
                            invoice.Add(new XElement(f.Name, f.GetValue(fpxx)));
                        }
                        foreach (Dictionary<SPXX, string> line in fpxx.spxx)
                        {
                            invoice.Add(new XElement("Mxxx", line.Select(kv => new XElement(kv.Key.ToString(), kv.Value))));
                        }
                        response.Add(invoice);
                    }
                    return response.ToString();
                case "/L45/login":
                    // A taxpayer whose invoices this device holds may log in for half an hour.
                    Dictionary<string, string> form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
                    string nsrsbh;
                    if (!form.TryGetValue("NSRSBH", out nsrsbh) || !invoices.Any(f => f.xfsh == nsrsbh)) return "{}";
                    string zdhm;
                    form.TryGetValue("ZDHM", out zdhm);
                    return new JObject { { "NSRSBH", nsrsbh }, { "SBBH", "L45" + zdhm }, { "ZDHM", zdhm },
                        { "GQSJ", DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss") } }.ToString();
                case "/file":
                    // A file of the data folder, Base64; empty when it is missing.
                    string path = Path.Combine(dataDir, Path.GetFileName(url.Query.TrimStart('?').Replace("name=", "")));
                    return File.Exists(path) ? Convert.ToBase64String(File.ReadAllBytes(path)) : "";
            }
            return "";
        }

        /// <summary>The seller whose login the key carries, or null when it is not valid now.</summary>
        private static string Login(string key, List<Fpxx> invoices)
        {
            try
            {
                JObject login = JObject.Parse(Encoding.UTF8.GetString(Fpxx.OfflineAESDecrypt(Convert.FromBase64String(key))));
                string seller = (string)login["NSRSBH"];
                bool valid = DateTime.Parse((string)login["GQSJ"]) > DateTime.Now && invoices.Any(f => f.xfsh == seller);
                return valid ? seller : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool Matches(Fpxx fpxx, string fpdm, string from, string to)
        {
            long number = long.Parse(fpxx.fphm);
            return fpxx.fpdm == fpdm && number >= long.Parse(from) && number <= long.Parse(to);
        }

        private static string Base64Gbk(string xml)
        {
            return Convert.ToBase64String(Gbk.GetBytes(xml));
        }
    }
}

/*
 * Talks to an L45 device over HTTP to print invoices. print first calls loginL45, which posts the
 * seller and terminal to the device's login endpoint. If the JSON answer names a taxpayer, the
 * whole answer is AES-encrypted into a Base64 key. That key goes, escaped, into the fpxx URL, and
 * the invoice range is sent as a Base64 XML body. The answer is parsed into data, and either its
 * CWDM code is returned or parseContent decrypts each invoice for printFpxxs. Error codes are
 * strings, with "0000" meaning success.
 */
using System;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Alritec.Printer.Alritec.Util;
using Alritec.Fwkp.BusinessObject;
using Newtonsoft.Json;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.Framework.Plugin.Core;
using System.Windows.Forms;

namespace Com.Alritec.Printer.Alritec.L45Printer
{
    public class L45Printer : global::Alritec.Printer.Alritec.A10Printer.Interface
    {
        public L45Printer(String _encoding)
            : base(_encoding)
        {
        }
        /// <summary>
        /// The device's L45 service; "login" and "fpxx" follow it.
        /// </summary>
        public override String getUrl(String url)
        {
            return (url.StartsWith("http://") ? url : "http://" + url) + "/L45/";
        }

        /// <summary>
        /// The invoices of the device's answer, keyed "fpdm_fphm".
        /// </summary>
        public override Dictionary<String, Fpxx> parseContent()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(data.content);
            Dictionary<String, Fpxx> lsFpxx = new Dictionary<String, Fpxx>();
            foreach (XmlNode node in xmlDoc.SelectNodes("//REQUEST_COMMON_DYCOMCS"))
            {
                // Each REQUEST_COMMON_DYCOMCS node anywhere in data.content carries one invoice in
                // FPDYMW, as Base64 of offline-AES ciphertext of UTF-8 text.
                byte[] FPDYby = Fpxx.OfflineAESDecrypt(Tools.FromBase64String(node.SelectSingleNode("FPDYMW").InnerText));
                Fpxx fpxx = Fpxx.DeSeriealize_Printer(Encoding.UTF8.GetString(FPDYby));
                // A later node with the same invoice code and number replaces the earlier one.
                lsFpxx[fpxx.fpdm + "_" + fpxx.fphm] = fpxx;
            }
            return lsFpxx;
        }

        /// <summary>
        /// Logs in as the request's seller (xfsh) and terminal (zdhm); the key carries the device's
        /// RESPONSE_COMMON_DYGJDL. Answers 0007 when the device is not reached, 0010 when it refuses.
        /// </summary>
        public static String loginL45(REQUEST_COMMON_DYCOMCS dycs, out String loginKey)
        {
            loginKey = "";
            int status;
            L45Printer printer = new L45Printer(dycs.encoding);
            String answer = printer._webClient.Post(printer.getUrl(dycs.SBURL) + "login", Tools.GetBytes("NSRSBH=" + dycs.xfsh + "&ZDHM=" + dycs.zdhm), out status);
            if (status != 0)
            {
                return "0007";
            }
            RESPONSE_COMMON_DYGJDL login = JsonConvert.DeserializeObject<RESPONSE_COMMON_DYGJDL>(answer);
            if (String.IsNullOrEmpty(login.NSRSBH))
            {
                return "0010";
            }
            loginKey = Tools.ToBase64String(Fpxx.OfflineAESEncrypt(Encoding.UTF8.GetBytes(answer)));
            return "0000";
        }

        /// <summary>
        /// Logs in, fetches the invoices FPQH..FPZH with the key and prints them.
        /// </summary>
        public static String print(REQUEST_COMMON_DYCOMCS dycs)
        {
            String loginKey;
            String errCode = loginL45(dycs, out loginKey);
            if (!errCode.Equals("0000"))
            {
                return errCode;
            }
            L45Printer printer = new L45Printer(dycs.encoding);
            String url = printer.getUrl(dycs.SBURL) + "fpxx?key=" + Uri.EscapeDataString(loginKey);
            // Both ends of the range are padded by FPHMTo8Wei before they are placed in the
            // request XML.
            String content = dycs.contentToXml(Tools.FPHMTo8Wei(dycs.FPQH), Tools.FPHMTo8Wei(dycs.FPZH));
            int status;
            String answer = printer._webClient.Post(url, Tools.GetBytes(Tools.ToBase64String(Encoding.UTF8.GetBytes(content))), out status);
            if (status != 0)
            {
                return "0007";
            }
            printer.fromXml(printer.parseOutXml(url, answer));
            // data.content is parsed again here, and a CWDM element anywhere in it is returned as
            // the answer instead of printing.
            XmlNode cwdm = new XmlDocument { InnerXml = printer.data.content }.SelectSingleNode("//CWDM");
            return cwdm != null ? cwdm.InnerText : dycs.printFpxxs(printer.parseContent());
        }
    }
}

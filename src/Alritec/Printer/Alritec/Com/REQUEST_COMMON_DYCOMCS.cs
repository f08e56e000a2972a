/*
 * Handles one print request given as XML: fromXml fills the public fields, Bussiness picks a
 * printer by SBLX, and toXml builds the reply with the overall code and one DYXX entry per
 * invoice. Bussiness calls parseByzd1 first, so the login values in BYZD1 are set before any
 * printer reads this object. For the invoice kinds, checkDymwcs must succeed before printing,
 * because it fills fpdymwBytes. Each invoice outcome is appended to dyxxList by addDyxx, so the
 * reply lists invoices in the order they were handled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Alritec.Fwkp.Print;
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.A10Printer;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using Alritec.Framework.Plugin.Core;
using Alritec.Printer.Alritec.Util;
using Com.Alritec.Printer.Alritec.PdfPrinter;
using QRCoder;


namespace Alritec.Printer.Alritec.Com
{
    public class REQUEST_COMMON_DYCOMCS : Interface
    {
        public string SBLX;
        public string SBURL;
        public string FPBS;
        public bool DYYL;
        /// <summary>
        /// DYJ, XXTZ, XYTZ and DYYL are passed unchanged into every InvoicePrint built in printFpxx
        /// and printDpptJxxxEwm.
        /// </summary>
        public int DYCW;
        public string DYJ;
        public int XXTZ;
        public int XYTZ;
        public string YZM;
        public string FPDM;
        /// <summary>
        /// FPQH and FPZH are an inclusive range: printFpxxs visits both ends, and does nothing when
        /// FPQH is greater than FPZH.
        /// </summary>
        public int FPQH;
        public int FPZH;
        public int WLZS;
        /// <summary>
        /// FPDYMW is Base64 text that checkDymwcs decodes and decrypts into fpdymwBytes.
        /// </summary>
        public string FPDYMW;
        /// <summary>
        /// fromXml never fills this array field; only checkDymwcs sets it.
        /// </summary>
        public byte[] fpdymwBytes;
        public string BYZD1;
        public string BYZD2;
        public string xfsh;
        public string kpjh;
        public string zdhm;

        //处理判断是否需要展示处理信息的变量。
        public bool isFirstFpxx;
        public bool isShowProcessBar;

        //清单打印用，保存清单打印启始页码
        public volatile int qddyStartPageNo;
        /// <summary>
        /// These fields are volatile, so a write from one thread is seen by reads on other threads.
        /// </summary>
        public volatile int qddyEndPageNo;
        //默认打印机字段
        public volatile int defaultPrinter;

        //容器：存打印信息列表
        public LinkedList<DYXX> dyxxList = new LinkedList<DYXX>();

        /// <summary>
        /// Reads the request: one child element of the root REQUEST_COMMON_DYCOMCS per field.
        /// </summary>
        public override string fromXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                XmlNode root = doc.SelectSingleNode("/REQUEST_COMMON_DYCOMCS");
                // The fields are read by reflection, so a new public field is picked up by name.
                // Arrays and generic types, such as fpdymwBytes and dyxxList, are skipped.
                foreach (FieldInfo field in typeof(REQUEST_COMMON_DYCOMCS).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    XmlNode node = root.SelectSingleNode(field.Name);
                    // A missing child element leaves the field's current value. A missing root
                    // makes root null, so the call throws and the request answers 0001.
                    if (node == null || field.FieldType.IsArray || field.FieldType.IsGenericType)
                    {
                        continue;
                    }
                    // For a bool, "1" or "true" in any letter case gives true, and any other text
                    // gives false. A non-numeric int field throws from ChangeType, so the request
                    // answers 0001, but fields set before it keep their values.
                    field.SetValue(this, field.FieldType == typeof(bool) ? node.InnerText == "1" || node.InnerText.ToLower() == "true"
                        : Convert.ChangeType(node.InnerText, field.FieldType));
                }
                errCode = "0000";
            }
            catch (Exception e)
            {
                log.Error("请求解析失败：" + e.Message);
                errCode = "0001";
            }
            return errCode;
        }

        /// <summary>
        /// Prints what the request names: SBLX picks the device or kind of print; with no SBLX the
        /// invoice carried in FPDYMW is printed.
        /// </summary>
        public override string Bussiness()
        {
            parseByzd1();
            // A null SBLX matches none of these cases and falls through. These five device kinds
            // do their own work and never need FPDYMW.
            switch (SBLX)
            {
                case "SDK":
                    return errCode = new global::Com.Alritec.Printer.Alritec.SdkPrinter.SdkPrinter(encoding).print(this);
                case "A9":
                    return errCode = A9Printer.A9Printer.print(this);
                case "L45":
                    return errCode = global::Com.Alritec.Printer.Alritec.L45Printer.L45Printer.print(this);
                case "PDF":
                    return errCode = new global::Com.Alritec.Printer.Alritec.PdfPrinter.PdfPrinter().print(this);
                case "IMAGE":
                    return errCode = new ImagePrinter().print(this);
            }
            // Only the kinds below need FPDYMW decrypted, so a bad or empty FPDYMW stops them with
            // its code.
            errCode = checkDymwcs();
            if (!errCode.Equals("0000"))
            {
                return errCode;
            }
            // Here a null SBLX is treated as "". A value that is not known in either switch still
            // needs a valid FPDYMW, then answers 0003.
            switch (SBLX ?? "")
            {
                case "LXFP":
                    return errCode = LxfpPrinter.LxfpPrinter.print(this);
                case "HZXXB":
                    return errCode = global::Com.Alritec.Printer.Alritec.HzxxbPrinter.HzxxbPrinter.print(this);
                case "DPPTJXEWM":
                    return errCode = DpptJxewmPrinter.print(this);
                case "":
                    // With no SBLX, fpdymwBytes holds exactly one invoice, and its outcome becomes
                    // the only DYXX entry.
                    Fpxx fpxx = Fpxx.DeSeriealize_Printer(Encoding.UTF8.GetString(fpdymwBytes));
                    return errCode = addDyxx(fpxx.fpdm, fpxx.fphm, printFpxx(fpxx));
            }
            return errCode = "0003";
        }

        /// <summary>
        /// The answer: the overall CWDM/CWXX and one DYXX per printed or missing invoice.
        /// </summary>
        public override string toXml()
        {
            XElement root = new XElement("RESPONSE_COMMON_DYCOMCS", new XElement("CWDM", errCode), new XElement("CWXX", Errmsg.getBase64Msg(errCode)));
            foreach (DYXX o in dyxxList)
            {
                root.Add(new XElement("DYXX", new XElement("FPDM", o.FPDM), new XElement("FPHM", o.FPHM), new XElement("CWDM", o.CWDM), new XElement("CWXX", o.CWXX)));
            }
            return root.ToString();
        }

        /// <summary>
        /// The query a device answers with the invoices fpqh..fpzh of FPDM.
        /// </summary>
        public string contentToXml(string fpqh, string fpzh)
        {
            // The range comes from the arguments, not from FPQH/FPZH. This lets the caller ask for
            // part of the range.
            return new XElement("REQUEST_COMMON_DYCOMCS", new XElement("FPDM", FPDM), new XElement("FPQH", fpqh), new XElement("FPZH", fpzh),
                new XElement("xfsh", xfsh), new XElement("kpjh", kpjh), new XElement("zdhm", zdhm)).ToString();
        }

        /// <summary>
        /// Records one invoice's outcome for the answer and returns its code.
        /// </summary>
        public string addDyxx(string fpdm, string fphm, string cwdm)
        {
            DYXX o = new DYXX();
            o.FPDM = fpdm;
            o.FPHM = fphm;
            o.CWDM = cwdm;
            o.CWXX = Errmsg.getBase64Msg(cwdm);
            dyxxList.AddLast(o);
            return cwdm;
        }

        /// <summary>
        /// Prints each number FPQH..FPZH of FPDM that the device answered; a missing one answers 0009.
        /// </summary>
        public string printFpxxs(Dictionary<string, Fpxx> lsFpxx)
        {
            string code = "0000";
            // The loop stops early once ComPrinter.isClosed is true, and numbers not reached get
            // no entry.
            for (int i = FPQH; i <= FPZH && !ComPrinter.isClosed; i++)
            {
                Fpxx fpxx;
                string fphm = Tools.FPHMTo8Wei(i);
                // The lookup key is FPDM, "_", then the number as formatted by Tools.FPHMTo8Wei.
                string result = lsFpxx.TryGetValue(FPDM + "_" + fphm, out fpxx) ? addDyxx(FPDM, fphm, printFpxx(fpxx)) : addDyxx(FPDM, fphm, "0009");
                // The result is the code of the last invoice that failed. For example, with
                // FPQH=5, FPZH=7 and only 6 missing, the entries are 0000, 0009, 0000, and the
                // method returns 0009.
                code = result.Equals("0000") ? code : result;
            }
            return code;
        }

        /// <summary>
        /// 发票打印：按请求的打印机和偏移打印发票，返回打印状态
        /// </summary>
        /// <param name="fpxx"></param>
        /// <returns>打印状态</returns>
        public string printFpxx(Fpxx fpxx)
        {
            return print(new InvoicePrint(DYJ, XXTZ, XYTZ, DYYL), fpxx, null);
        }

        /// <summary>
        /// 红字信息表排序打印：商品行按商品名称排序
        /// </summary>
        /// <param name="fpxx"></param>
        /// <returns></returns>
        public string printHzxxb(Fpxx fpxx)
        {
            // Lines are sorted in place by ordinal comparison of SPMC, so the caller's Fpxx is
            // changed as well.
            fpxx.spxx.Sort((a, b) => string.CompareOrdinal(a[SPXX.SPMC], b[SPXX.SPMC]));
            return printFpxx(fpxx);
        }

        /// <summary>
        /// 电子票通接信二维码打印：FPDYMW 的信息印成二维码，附发票代码和号码
        /// </summary>
        public string printDpptJxxxEwm(string fpdymw)
        {
            // This decrypts its argument again instead of using fpdymwBytes, and the whole
            // decrypted text goes into the QR code.
            string info = Encoding.UTF8.GetString(Fpxx.OfflineAESDecrypt(Tools.FromBase64String(fpdymw)));
            Fpxx fpxx = Fpxx.DeSeriealize_Printer(info);
            // The QR code uses error correction level M with UTF-8 forced. GetGraphic(4) draws
            // each module 4 pixels wide. The bitmap is disposed when Print returns, so the layout
            // must finish with it by then.
            using (QRCodeData qr = new QRCodeGenerator().CreateQrCode(info, QRCodeGenerator.ECCLevel.M, true))
            using (Bitmap image = new QRCode(qr).GetGraphic(4))
            {
                return addDyxx(fpxx.fpdm, fpxx.fphm, print(new InvoicePrint(DYJ, XXTZ, XYTZ, DYYL), fpxx, image));
            }
        }

        /// <summary>
        /// Prints on the given layout; a printer that fails answers 0005.
        /// </summary>
        public string print(InvoicePrint layout, Fpxx fpxx, Image image)
        {
            try
            {
                // Any exception from the layout becomes 0005 and is logged, so a batch in
                // printFpxxs goes on to the next number.
                layout.Print(fpxx, image);
                return "0000";
            }
            catch (Exception e)
            {
                log.Error("打印失败：" + e.Message);
                return "0005";
            }
        }

        /// <summary>
        /// Decrypts FPDYMW into fpdymwBytes; an empty or unreadable one answers 0001.
        /// </summary>
        private string checkDymwcs()
        {
            try
            {
                // A null or empty FPDYMW answers 0001 without trying to decrypt it.
                if (string.IsNullOrEmpty(FPDYMW))
                {
                    return "0001";
                }
                fpdymwBytes = Fpxx.OfflineAESDecrypt(Tools.FromBase64String(FPDYMW));
                return "0000";
            }
            catch (Exception e)
            {
                log.Error("FPDYMW解析失败：" + e.Message);
                return "0001";
            }
        }
        private void parseObject(object[] _args)
        {

        }
        /// <summary>
        /// BYZD1 carries the device login as "xfsh=...&amp;kpjh=...&amp;zdhm=...".
        /// </summary>
        public void parseByzd1()
        {
            // A key missing from BYZD1 keeps the value already in the field, which may have come
            // from the request XML.
            Dictionary<string, string> byzd1 = Tools.parseParamsToDict(BYZD1);
            xfsh = byzd1.ContainsKey("xfsh") ? byzd1["xfsh"] : xfsh;
            kpjh = byzd1.ContainsKey("kpjh") ? byzd1["kpjh"] : kpjh;
            zdhm = byzd1.ContainsKey("zdhm") ? byzd1["zdhm"] : zdhm;
        }

    }
}

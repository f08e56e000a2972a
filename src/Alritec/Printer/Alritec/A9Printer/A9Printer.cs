/*
 * Asks an A9 device for the invoices in one invoice-code and number range, then passes them to the
 * request's printFpxxs. print fills the query fields and posts them. fromXml then loads each
 * Response/Invoice element into an Fpxx, which is collected in lsFpxx. toXml builds the request
 * body by reflecting over the public fields, so any public field added to this class is also sent
 * to the device.
 */
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.Com;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Alritec.Printer.Alritec.Util;

namespace Alritec.Printer.Alritec.A9Printer
{
    public class A9Printer : A9Interface
    {
        public string Machine; //任意的机器码, 长度11 （URL中的标记）
        public string InvoiceType; //发票类型 =  "101"	增值税专用发票
                                   //"105"	增值税电子专用发票
                                   //"107"	增值税普通发票
                                   //"106"	电子普通发票
        public string StartDate; // "2016-01-01" 创建起始日期
        public string EndDate; // "2016-02-22"  创建截止日期
        public string TypeCode;// "011001500111"  类型编码
        public string StartNO;
        public string EndNO;
        public string ClientCode; // 客户编码
        public string ClientName; // 名称
        public string IsBlue; //是否红蓝票  -1、仅查询红票  0、全部  1、仅查询蓝票
        public string IsWaste; //是否作废
        public string IsPrinted; //是否已打印
        public string IsList;//是否为投降开票生成的发票
        public string BillNumber;//返回条数限制
        public string SubmitFlag;//是否已上传税局
        //处理时间开始,结束
        public string ModDate_Start;
        public string ModDate_End;
        public string StartIndex;

        public string QueryCount;
        public string Nsrsbh_JX;
        /// <summary>
        /// Keyed by fpdm + "_" + fphm, so an invoice that appears twice in a response keeps only
        /// its last copy.
        /// </summary>
        private Dictionary<string, Fpxx> lsFpxx = new Dictionary<string, Fpxx>();

        public static string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            A9Printer a9 = new A9Printer();
            a9.TypeCode = dycs.FPDM;
            // Both range ends pass through Tools.FPHMTo8Wei before they are sent.
            a9.StartNO = Tools.FPHMTo8Wei(dycs.FPQH);
            a9.EndNO = Tools.FPHMTo8Wei(dycs.FPZH);
            a9.setUrl(dycs.SBURL, dycs.xfsh, dycs.kpjh);
            string answer = a9.Post(a9.getUrl());
            if (answer == null)
            {
                // "0007" is the result when the device cannot be reached.
                return "0007";
            }
            // The "0000" return is ignored, and a malformed response throws out of print.
            a9.fromXml(answer);
            return dycs.printFpxxs(a9.lsFpxx);
        }

        public override string fromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlNode node in doc.SelectNodes("/Response/Invoice"))
            {
                Fpxx fpxx = new Fpxx();
                foreach (FieldInfo field in typeof(Fpxx).GetFields())
                {
                    // Only string fields are filled. Each one takes the first child element whose
                    // name matches the field exactly, and a field with no such child keeps its
                    // default.
                    if (field.FieldType == typeof(string) && node[field.Name] != null)
                    {
                        field.SetValue(fpxx, node[field.Name].InnerText);
                    }
                }
                fpxx.spxx = getSpxxs(node.SelectNodes("Mxxx"));
                lsFpxx[fpxx.fpdm + "_" + fpxx.fphm] = fpxx;
            }
            return "0000";
        }

        private List<Dictionary<SPXX, string>> getSpxxs(XmlNodeList Mxxxs)
        {
            List<Dictionary<SPXX, string>> spxxs = new List<Dictionary<SPXX, string>>();
            foreach (XmlNode mxxx in Mxxxs)
            {
                Dictionary<SPXX, string> spxx = new Dictionary<SPXX, string>();
                foreach (XmlNode item in mxxx.ChildNodes)
                {
                    // Enum.Parse throws on any child name that is not an SPXX member. A repeated
                    // name keeps its last value.
                    spxx[(SPXX)Enum.Parse(typeof(SPXX), item.Name)] = item.InnerText;
                }
                spxxs.Add(spxx);
            }
            return spxxs;
        }

        /// <summary>
        /// The query: one element per query field.
        /// </summary>
        public override string toXml()
        {
            XElement query = new XElement("A9Printer");
            foreach (FieldInfo field in GetType().GetFields())
            {
                // Unset fields are null and still become elements, but empty ones.
                query.Add(new XElement(field.Name, field.GetValue(this)));
            }
            return query.ToString();
        }
    }
}

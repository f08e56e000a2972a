using System;
using System.Collections.Generic;
using System.Text;
using Alritec.FTaxBase;
using Alritec.Framework.Plugin.Core.Util;
using Alritec.Fwkp.BusinessObject;
using log4net;

namespace Alritec.Printer.Alritec.A10Printer
{
    /// <summary>
    /// Base of the print request and of the device printers: reads a request or a device's answer
    /// (fromXml, into data.content), runs it (Bussiness) and writes the answer (toXml); errCode holds
    /// the outcome of the last step.
    /// </summary>
    public abstract class Interface
    {
        public class Data
        {
            public string content;
        }

        public Data data = new Data();
        public string encoding = "GBK";
        public string errCode = "0000";
        protected ILog log = LogUtil.GetLogger<Interface>();
        protected WEBClient _webClient = new WEBClient();

        public Interface()
        {
        }

        public Interface(string _encoding)
        {
            encoding = _encoding;
        }

        public virtual string getUrl(string url)
        {
            return url;
        }

        public virtual Dictionary<string, Fpxx> parseContent()
        {
            return new Dictionary<string, Fpxx>();
        }

        public virtual string fromXml(string xml)
        {
            data.content = xml;
            return errCode;
        }

        public virtual string toXml()
        {
            return data.content;
        }

        public virtual string Bussiness()
        {
            return errCode;
        }

        /// <summary>
        /// A device answers the Base64 of its XML in this printer's encoding.
        /// </summary>
        public string parseOutXml(string url, string response)
        {
            string xml = Encoding.GetEncoding(encoding).GetString(Convert.FromBase64String(response));
            log.Debug(url + " -> " + xml);
            return xml;
        }
    }
}

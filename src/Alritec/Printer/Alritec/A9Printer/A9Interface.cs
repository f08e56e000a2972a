/*
 * Builds a device query URL and posts the XML request body that a subclass supplies, returning the
 * response text. Subclasses override toXml to produce the body and fromXml to read the answer,
 * because the base versions return null. setUrl must be called before getUrl or Post, since _url
 * stays null until then.
 */
using System.Text;
using Alritec.FTaxBase;
using Alritec.Framework.Plugin.Core.Util;
using log4net;

namespace Alritec.Printer.Alritec.A9Printer
{
    public class A9Interface
    {
        private WEBClient _webClient = new WEBClient();
        protected static ILog log;
        string _url;
        public void setUrl(string url, string xfsh, string kpjh)
        {
            _url = (url.StartsWith("http://") ? url : "http://" + url) + "/A9/query?xfsh=" + xfsh + "&kpjh=" + kpjh;
        }

        public string getUrl()
        {
            return _url;
        }

        static A9Interface()
        {
            log = LogUtil.GetLogger<A9Interface>();
        }

        public virtual string fromXml(string xml)
        {
            return null;
        }

        public virtual string toXml()
        {
            return null;
        }

        /// <summary>
        /// Posts toXml() in the encoding type ("GBK" when omitted); null when the device is not reached.
        /// </summary>
        public string Post(string url, string type = "GBK")
        {
            int status;
            string answer = _webClient.Post(url, Encoding.GetEncoding(type).GetBytes(toXml()), out status);
            // Any nonzero status counts as failure, and the answer is then logged as error text.
            if (status != 0)
            {
                log.Error("A9连接失败：" + answer);
                return null;
            }
            return answer;
        }
    }
}

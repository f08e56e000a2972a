using Alritec.FTaxBase;
using Alritec.Framework.Plugin.Core.Util;
using log4net;

namespace Alritec.Printer.Alritec.A9Printer
{
    public class A9Interface
    {
        private WEBClient _webClient;
        protected static ILog log;
        string _url;
        public void setUrl(string url, string xfsh, string kpjh)
        {
        }

        public string getUrl()
        {
            return null;
        }

        static A9Interface()
        {
            // The logger field is static, so it is set once per process here and shared by every
            // instance, subclasses included.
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
        /// Callers that omit type get "GBK".
        /// </summary>
        public string Post(string url, string type = "GBK")
        {
            return null;
        }
    }
}

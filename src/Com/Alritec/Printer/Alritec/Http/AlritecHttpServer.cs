using System.IO;

using Alritec.Printer.Alritec.Com;
using Com.Alritec.Printer.Alritec;
using Newtonsoft.Json;
using Com.Alritec.Printer.Alritec.HzxxbPrinter;
using Com.Alritec.Printer.Alritec.L45Printer;
namespace Com.Alritec.Printer.Alritec.Http
{
    ///<summary>
    ///提供个通用的Http服务器处理流程。
    ///</summary>
    public class AlritecHttpServer : HttpServer
    {
        /// <summary>
        /// This field is never assigned or read here, and both request handlers below are empty, so
        /// requests get no processing from this class itself.
        /// </summary>
        private ComPrinter comPrinter;
        ///<summary>
        ///接收到GET请求时的处理程序。子类需要重载该方法。
        ///</summary>
        public override void doGetRequest(HttpProcessor p)
        {
        }

        ///<summary>
        ///接收到POST请求时的处理程序。子类需要重载该方法。
        ///</summary>
        public override void doPostRequest(HttpProcessor p, StreamReader inputData)
        {
        }
    }
}

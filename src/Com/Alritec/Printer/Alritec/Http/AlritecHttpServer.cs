/*
 * Answers printer requests over HTTP with one ComPrinter that is built and initialized with the
 * server and shared by all requests. GET sends the "param" query value through HzxxbEncrypt. POST
 * either binds a JSON body to a C51 route type and calls C51Printer.Post, or passes the raw body
 * to BusinessProcess.
 */
using System;
using System.IO;
using System.Linq;
using Alritec.Printer.Alritec.C51FpPrinterRequest;
using ServiceStack;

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
        private ComPrinter comPrinter;

        public AlritecHttpServer(string ip, int port)
            : base(ip, port)
        {
            comPrinter = new ComPrinter();
            comPrinter.Initialize();
        }

        /// <summary>
        /// Writes the success header before the text and then closes the stream, so each request
        /// gets exactly one answer.
        /// </summary>
        private static void write(HttpProcessor p, string answer)
        {
            p.writeSuccess();
            p.outputStream.Write(answer);
            p.outputStream.Close();
        }
        ///<summary>
        ///接收到GET请求时的处理程序。子类需要重载该方法。
        ///</summary>
        public override void doGetRequest(HttpProcessor p)
        {
            write(p, comPrinter.HzxxbEncrypt(p.context.Request.QueryString["param"]));
        }

        ///<summary>
        ///接收到POST请求时的处理程序。子类需要重载该方法。
        ///</summary>
        public override void doPostRequest(HttpProcessor p, StreamReader inputData)
        {
            string path = p.context.Request.Url.AbsolutePath;
            // Matches the URL path exactly against every type's Route attributes on each POST, and
            // the first match wins.
            Type route = typeof(C51Printer).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(RouteAttribute), false).Any(a => ((RouteAttribute)a).Path == path));
            if (route == null)
            {
                write(p, comPrinter.BusinessProcess(inputData.ReadToEnd()));
                return;
            }
            // A C51 route: the JSON body bound to its request type, answered by C51Printer.Post.
            Alritec51FpPrinterResponse response;
            try
            {
                response = (Alritec51FpPrinterResponse)typeof(C51Printer).GetMethod("Post", new[] { route })
                    .Invoke(new C51Printer(), new[] { JsonConvert.DeserializeObject(inputData.ReadToEnd(), route) });
            }
            catch (Exception)
            {
                response = new Alritec51FpPrinterResponse();
                response.Content = new REQUEST_COMMON_DYCOMCS { errCode = "0001" }.toXml();
            }
            write(p, JsonConvert.SerializeObject(response));
        }
    }
}

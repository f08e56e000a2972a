using System;
using System.Net;
using System.IO;
using System.Net.Sockets;

namespace Com.Alritec.Printer.Alritec.Http
{
    /// <summary>
    /// Handles one HttpListenerContext on a thread-pool thread and hands the body to the owning
    /// HttpServer.
    /// </summary>
    public class HttpProcessor
    {
        /// <summary>
        /// 监听上下文
        /// </summary>
        public HttpListenerContext context;
        public HttpServer srv; 

        /// <summary>
        /// 输入流
        /// </summary>
        private StreamReader inputStream;

        /// <summary>
        /// 输出流
        /// </summary>
        public StreamWriter outputStream;

        /// <summary>
        /// 请求头 
        /// </summary>
        private WebHeaderCollection requestHeaders;


        /// <summary>
        /// 初始化
        /// </summary>
        public HttpProcessor(HttpListenerContext context, HttpServer srv) {
            this.context = context;
            this.srv = srv;
            // Text written through outputStream stays buffered until it is closed, which
            // writeFailure does, ending the response.
            this.outputStream = new StreamWriter(context.Response.OutputStream);
            this.inputStream = new StreamReader(context.Request.InputStream);
            // Headers are cast to WebHeaderCollection; HttpListener supplies that type.
            this.requestHeaders = (WebHeaderCollection)context.Request.Headers;
        }

        public void process() {

            try
            {
                // Only GET and POST reach a handler. Other methods get no handler call; their
                // response is ended by writeFailure.
                if (context.Request.HttpMethod == "GET")
                {
                    handleGetRequest();
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    handlePostRequest();
                }
                else
                {
                    writeFailure();
                }
            }
            catch (Exception ex) {
                writeFailure();
            }
        
        
        }

        public void handleGetRequest()
        {
            srv.doGetRequest(this);
        }

        public void handlePostRequest()
        {
            try
            {
                // Reads the request body directly rather than through the inputStream field; both
                // wrap the same stream.
                this.srv.doPostRequest(this, new StreamReader(context.Request.InputStream));
            }
            catch (Exception ex) {
                writeFailure();
            }
        }


        public void writeSuccess()
        {
            try
            {
                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/html";   
            }
            catch (Exception ex) {
                writeFailure();
            
            }
        }

        /// <summary>
        /// Failure also reports status 200 with text/html, so callers cannot tell failure from the
        /// status code alone. A response that can no longer be written (the caller has gone) is dropped.
        /// </summary>
        public void writeFailure()
        {
            try
            {
                // The null checks let this run even when the constructor did not finish.
                if(null != context )
                {
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "text/html";   
                }

                if ( null != outputStream)
                    outputStream.Close();
            }
            catch (Exception ex) {
            }
        }
    }
}

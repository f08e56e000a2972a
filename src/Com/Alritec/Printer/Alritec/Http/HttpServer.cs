using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Com.Alritec.Printer.Alritec.Http
{
    public abstract class HttpServer
    {
        protected string ip; //监听IP
        protected int port;  // 监听端口
        private HttpListener httpListener;  // 监听器
        private bool is_active;


        /// <summary>
        /// POST请求最大值
        /// </summary>
        private static int MAX_POST_SIZE = 10 * 1024 * 1024;  // 十兆

        /// <summary>
        /// 初始化
        /// </summary>
        public HttpServer(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        // 处理 get Url 请求
        public abstract void doGetRequest(HttpProcessor p);

        // 处理 post 请求
        public abstract void doPostRequest(HttpProcessor p, System.IO.StreamReader inputData);
        

        /// <summary>
        /// 监听开始
        /// </summary>
        public void listen() {

            httpListener = new HttpListener();
            // The localhost prefix accepts only requests addressed to localhost on this machine.
            httpListener.Prefixes.Add("http://localhost:" + port + "/");
            httpListener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
            httpListener.Start();

            IAsyncResult result = null;
            is_active = true;

            // listen blocks the calling thread until an exception breaks the loop.
            while (is_active)
            {
                try
                {
                    // One asynchronous accept at a time, waited on 1 second per pass. When a
                    // connection completes it, the inner loop exits and the outer loop starts the
                    // next accept.
                    result = httpListener.BeginGetContext(new AsyncCallback(ContextReady), httpListener);
                    while (true) 
                    {
                        result.AsyncWaitHandle.WaitOne(1 * 1000, true); //每次WaitOne 1秒
                        if (result.IsCompleted)
                            break; //当从 Web 客户端接收到连接时退出循环
                    }
                }
                catch (Exception ex) {
                    // Any listener error, such as the listener being closed, stops accepting for
                    // good.
                    break;
                }

            }
        }

        /// <summary>
        /// 收到请求回调函数
        /// </summary>
        private void ContextReady(IAsyncResult ar) {

            try
            {
                // Requests completing after deactivation are dropped without being ended.
                if (is_active == false)
                    return;

                HttpListener httpListener = (HttpListener)ar.AsyncState;
                HttpListenerContext context = httpListener.EndGetContext(ar); //获取上下文

                HttpProcessor processor = new HttpProcessor(context, this);
                // Work goes to the thread pool so the accept callback returns quickly and requests
                // run concurrently.
                ThreadPool.QueueUserWorkItem(new WaitCallback(processRequest), processor); 
            }
            catch (Exception ex) {
            }

        }

        /// <summary>
        /// 处理请求
        /// </summary>
        /// <param name="stateInfo"></param>
        private void processRequest(object stateInfo) {

            // Checked again because the server can be deactivated between queuing and running.
            if (is_active == false)
                return;
            HttpProcessor processor = (HttpProcessor)stateInfo;
            processor.process();
        }
     
    }
}

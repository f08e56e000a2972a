/*
 * Prints a range of invoice numbers by fetching them from a device service in batches and
 * recording one DYXX result per invoice on the request. print walks the range from FPQH to FPZH in
 * steps of WLZS and builds request XML for each batch. sdkPost posts that XML and stores the
 * device's reply through fromXml. parseContent then reads the inherited data.content, decrypting
 * each invoice into an Fpxx. Each invoice is printed through the request's printFpxx. The
 * inherited errCode field carries sdkPost's outcome back to print, so it must be read right after
 * each post.
 */
using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.Printer.Alritec.Util;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Alritec.Printer.Alritec.Com;
using System.Text;
using System.Xml;

namespace Com.Alritec.Printer.Alritec.SdkPrinter
{
    /// <summary>
    /// sdk打印实现类
    /// 打印发票信息，返回错误码
    /// </summary>
    public class SdkPrinter : Interface
    {
        /// <summary>
        /// sdk打印构造函数
        /// </summary>
        /// <param name="_encoding"></param>
        public SdkPrinter(String _encoding)
        {
            encoding = _encoding;
        }

        public override string getUrl(string url)
        {
           
            if (!url.StartsWith("http://"))
            {
                url = "http://" + url;
            }

            if (url.EndsWith("/"))
            {
                url += "Dyservice.action";
            }
            else
            {
                url += "/Dyservice.action";
            }

            return url;
        }

        public void sdkPost(String url, String data,string type= "GBK")//打印写死GBK
        {
            // Reset first so that print sees only this post's outcome; a nonzero transport status
            // or any exception sets 0007.
            errCode = "0000";
            try
            {
                int status = 0;
                // The body is the UTF-8 bytes of data, Base64-encoded, then turned back into bytes
                // by Tools.GetBytes.
                byte[] bodyData = Tools.GetBytes(Tools.ToBase64String(Encoding.UTF8.GetBytes(data)));
                string response = _webClient.Post(url, bodyData, out status);

                if(status != 0)
                {
                    log.Error("sdk打印网络失败失败："+response);
                    errCode = "0007";
                    return;
                }

                // Runs only when the transport status is 0; the reply is passed through
                // parseOutXml with the url before fromXml takes it.
                fromXml(parseOutXml(url, response));

            }
            catch (Exception e)
            {
                log.Error(e.ToString());
                errCode = "0007";
            }

        }

        /// <summary>
        /// Returns each invoice of the device's answer, keyed "fpdm_fphm"; an empty dictionary when
        /// no REQUEST_COMMON_DYCOMCS node is present.
        /// </summary>
        public override Dictionary<string,Fpxx> parseContent()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(data.content);            
            Dictionary<string, Fpxx> lsFpxx = new Dictionary<string, Fpxx>();
            foreach (XmlNode node in xmlDoc.SelectNodes(@"//REQUEST_COMMON_DYCOMCS"))
            {
                // Each node's FPDYMW text is Base64-decoded, decrypted by OfflineAESDecrypt, read
                // as UTF-8 and deserialized into an Fpxx.
                byte[] FPDYby = Fpxx.OfflineAESDecrypt(Tools.FromBase64String(node.SelectSingleNode("FPDYMW").InnerText));
                Fpxx fpxx = Fpxx.DeSeriealize_Printer(System.Text.Encoding.UTF8.GetString(FPDYby));
                // Add throws if two nodes share the same code and number; neither this nor a
                // LoadXml failure is caught here.
                lsFpxx.Add(fpxx.fpdm + "_" + fpxx.fphm, fpxx);
            }
            return lsFpxx;
        }


        /// <summary>
        /// 以List为重试、打印单位
        /// </summary>
        public string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            // The local errCode shadows the field. For example, with FPQH 1, FPZH 10 and WLZS 4,
            // the batches are 1-4, 5-8 and 9-10. The loop also stops early once
            // ComPrinter.isClosed is set.
            int qhInt = dycs.FPQH;
            int zhInt = dycs.FPZH;
            string errCode = "0000";
            for (int i = qhInt; i <= zhInt && !ComPrinter.isClosed; i = i + dycs.WLZS)
            {

                
                // Pads to 8 digits, so 123 becomes "00000123".
                string qhStr = i
                .ToString().PadLeft(8, '0');//8位发票号码字符串左调齐
                if (zhInt - i + 1 < dycs.WLZS)
                {
                    // Shrinks the final batch, at i=9 in the example to 2, and this change stays
                    // on dycs after print returns.
                    dycs.WLZS = zhInt - i + 1;
                }

                string zhStr =
                    Tools.FPHMTo8Wei(i + dycs.WLZS - 1);




                dycs.data.content = dycs.contentToXml(qhStr, zhStr);

                Stopwatch stopWatch = new Stopwatch();//秒表
                stopWatch.Start();
                    sdkPost(getUrl(dycs.SBURL), dycs.data.content);
                    if (!this.errCode.Equals("0000"))
                {
                        // On a failed post, its code is returned without adding any DYXX entries for
                        // this batch.
                        log.Error("[SdkPrinter]" + this.errCode + ":未找到对应发票信息号码:" + Tools.FPHMTo8Wei(i));
                        errCode = this.errCode;
                    return errCode;
                    }
                    // Reads this printer's data.content, which holds the reply that sdkPost
                    // stored, not dycs.data.content.
                    Dictionary<string, Fpxx> lsFpxx = parseContent();

                
                stopWatch.Stop();
                log.Info("[SdkPrinter]读取主控发票数据每次" + dycs.WLZS .ToString()+ "张,网络耗时(毫秒)" + stopWatch.Elapsed.TotalMilliseconds);
                stopWatch.Restart();


                // The batch prints only when the parsed count equals the batch size.
                if (lsFpxx != null && lsFpxx.Count == dycs.WLZS )
                {
                    // The first result other than 0000 ends the whole print with that code, after
                    // its DYXX entry has been added.
                    foreach (var item  in lsFpxx)
                    {
                        Fpxx fpxx = item.Value;
                        DYXX o = new DYXX();
                        o.FPDM = fpxx.fpdm;
                        o.FPHM = fpxx.fphm; 
                       
                        errCode = dycs.printFpxx(fpxx);
                        o.CWDM = errCode;
                        log.Info("[SdkPrinter]正在打印发票代码："+ fpxx.fpdm + "发票号码：" +fpxx.fphm + "[ErrCode]:" + errCode);
                        o.CWXX = Errmsg.getBase64Msg(errCode);
                        dycs.dyxxList.AddLast(o);
                        if (!errCode.Equals("0000"))
                        {
                            return errCode;
                        }
                        // Cleared only after an invoice has printed successfully.
                        dycs.DYYL = false;
                    }
                }
                else
                {
                    log.Error("[SdkPrinter]0009:未找到对应发票信息，起始号码:"+ qhStr+ "终止号码："+ zhStr);
                    errCode = "0009";

                    // Every number in the batch gets a 0009 entry with the request's FPDM; batch
                    // 5-8 adds four entries.
                    for(int j = Tools.ObjectToInt(qhStr); j <= Tools.ObjectToInt(zhStr); j++)
                    {
                        DYXX l = new DYXX();
                        l.FPDM = dycs.FPDM;
                        l.FPHM = Tools.FPHMTo8Wei(j);
                        l.CWDM = errCode;
                        l.CWXX = Errmsg.getBase64Msg(errCode);
                        dycs.dyxxList.AddLast(l);
                    }
                    return errCode;
                }


                stopWatch.Stop();
                log.Info("[SdkPrinter]生成发票打印耗时(毫秒)：" + stopWatch.Elapsed.TotalMilliseconds);
            }

            // Stays 0000 when no batch runs, for example when FPQH is greater than FPZH; otherwise
            // it holds the last printed invoice's code.
            return errCode;
        }

    }
}

/*
 * Prints one electronic invoice or a range of them by downloading each one's PDF or OFD file as
 * base64 text from the service at SBURL. Each file is opened with the PDFToX native library, every
 * page is rendered to a temporary PNG at 150 dpi, and the PNG paths are passed to ImagePrinter
 * through FPDYMW. print is the entry point: it creates the web client that printFile uses, then
 * chooses either a single number or a loop over FPQH..FPZH. The temporary images are deleted once
 * ImagePrinter returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Alritec.FTaxBase;
using Alritec.Framework.Plugin.Core.Util;

using Newtonsoft.Json;

using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.Util;
using log4net;

namespace Com.Alritec.Printer.Alritec.PdfPrinter
{
    public class PdfPrinter
    {
        /// <summary>
        /// Created by print; printFile posts through it, so the other public methods need print to
        /// have run first.
        /// </summary>
        private WEBClient _webClient = null;
        /// <summary>
        /// Response body of the last failed download.
        /// </summary>
        private String _errMsg;
        // Define DLL interfaces
        [DllImport("PDFToX.dll")]
        public static extern int RegisterPDFToXWithKey(string key);
        [DllImport("PDFToX.dll")]
        public static extern int OpenBase64PDF(string szBase64Buffer, string szPWD);
        [DllImport("PDFToX.dll")]
        public static extern int ExportBase64SingleImage(int hPDF, int hOptions, int nPage);
        [DllImport("PDFToX.dll")]
        public static extern int GetBase64Size(int hBase64);
        [DllImport("PDFToX.dll")]
        public static extern int GetBase64Char(int hBase64, int index);
        [DllImport("PDFToX.dll")]
        public static extern void CloseBase64(int hBase64);
        [DllImport("PDFToX.dll")]
        public static extern int SetRCPath(string rc_path);
        [DllImport("PDFToX.dll")]
        public static extern int OpenPDF(string szPDFFileName, string szPWD);
        [DllImport("PDFToX.dll")]
        public static extern int ClosePDF(string szPDFFileName);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int ExportIMG_EX(int hPDF, string szDir, string szPrefix, int nFrom, int nTo, int hOptions, CB_PROGRESS ProgressFun);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int SetImageYDpi(int hOptions, int yDpi);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int SetImageXDpi(int hOptions, int yDpi);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int GetImageOptionsHandle(int hOptions);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int CloseImageOptionsHandle(int hOptions);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int GetPageCount(int hPDF);
        [DllImport("PDFToX.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, ExactSpelling = false)]
        public static extern int ClosePDF(int hPDF);
        // End Define
        
        public delegate int CB_PROGRESS(int current, int total);
        public static CB_PROGRESS callback;
        private void setByteBuf(byte[] buf, byte iValue)
        {
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = iValue;
            }
        }

        /// <summary>
        /// Page curPage (from 1) as a PNG file; its path.
        /// </summary>
        private string pdf2Image(int hpdf, int curPage, int hOption)
        {
            // The library hands back a handle to the page's base64 text, which is read one
            // character at a time below.
            int hBase64 = ExportBase64SingleImage(hpdf, hOption, curPage);
            byte[] buf = new byte[GetBase64Size(hBase64)];
            setByteBuf(buf, 0);
            for (int i = 0; i < buf.Length; i++)
            {
                // Base64 characters are ASCII, so each returned code fits a byte.
                buf[i] = (byte)GetBase64Char(hBase64, i);
            }
            // The handle is released once its text is copied into buf.
            CloseBase64(hBase64);
            // A fresh GUID name keeps the pages of one invoice, and of successive invoices, from
            // overwriting each other.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            File.WriteAllBytes(file, Convert.FromBase64String(System.Text.Encoding.ASCII.GetString(buf)));
            return file;
        }
        #region 实现了PrintDocument和WEBBrowse的两种实现版本
        private static log4net.ILog log = global::Alritec.Framework.Plugin.Core.Util.LogUtil.GetLogger<PdfPrinter>(); 
        /**
         *  打印------------pdf格式
         */
        public string pdfPrintOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return printFile(dycs, fpxx, ".pdf");
        }

        /// <summary>
        /// In a batch only the first invoice is previewed.
        /// </summary>
        public string pdfPrintMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            string errCode = pdfPrintOne(dycs, fpxx);
            // dycs is the same object across the printMore loop, so every later invoice sees DYYL
            // false and prints without preview.
            dycs.DYYL = false;
            return errCode;
        }

        public string ofdPrintOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return printFile(dycs, fpxx, ".ofd");
        }


        public string ofdPrintMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            string errCode = ofdPrintOne(dycs, fpxx);
            dycs.DYYL = false;
            return errCode;
        }

        /// <summary>
        /// Fetches the invoice's file fpdm_fphm.ext from the device and prints its pages as images.
        /// </summary>
        private string printFile(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx, string ext)
        {
            int status;
            // A non-zero status marks a failed request; the response body is then kept as the
            // error message and 0007 is returned.
            string base64 = _webClient.Post("http://" + dycs.SBURL + "/file?name=" + fpxx.fpdm + "_" + fpxx.fphm + ext, null, out status);
            if (status != 0)
            {
                _errMsg = base64;
                log.Error("电子发票下载失败：" + _errMsg);
                return "0007";
            }
            // An empty body is not passed to the library and counts, like a failed open, as 0009.
            int hpdf = base64 == "" ? 0 : OpenBase64PDF(base64, "");
            if (hpdf == 0)
            {
                return "0009";
            }
            // One options handle, set to 150 dpi on both axes, is shared by every page and closed
            // after the loop.
            int hOption = GetImageOptionsHandle(0);
            SetImageXDpi(hOption, 150);
            SetImageYDpi(hOption, 150);
            List<string> files = new List<string>();
            // Pages are numbered from 1 through the page count inclusive.
            for (int page = 1; page <= GetPageCount(hpdf); page++)
            {
                files.Add(pdf2Image(hpdf, page, hOption));
            }
            CloseImageOptionsHandle(hOption);
            ClosePDF(hpdf);
            // The request's FPDYMW is overwritten with the comma-joined PNG paths, which is the
            // list ImagePrinter reads.
            dycs.FPDYMW = string.Join(",", files);
            string errCode = new ImagePrinter().print(dycs);
            // Deletion waits until print returns, after preview or printing has finished and each
            // image has been disposed.
            files.ForEach(File.Delete);
            return errCode;
        }

        /// <summary>
        /// FPBS "OFD" picks the OFD file, anything else the PDF.
        /// </summary>
        public string printOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return dycs.FPBS == "OFD" ? ofdPrintOne(dycs, fpxx) : pdfPrintOne(dycs, fpxx);
        }
        public string printOne(REQUEST_COMMON_DYCOMCS dycs)
        {
            Fpxx fpxx = new Fpxx();
            fpxx.fpdm = dycs.FPDM;
            // The invoice number is FPQH formatted by Tools.FPHMTo8Wei, and the value addDyxx
            // returns becomes the result.
            fpxx.fphm = Tools.FPHMTo8Wei(dycs.FPQH);
            return dycs.addDyxx(fpxx.fpdm, fpxx.fphm, printOne(dycs, fpxx));
        }
        //批量打印--pdf封装
        public string printMore(REQUEST_COMMON_DYCOMCS dycs)
        {
            string errCode = "0000";
            // Numbers run from FPQH to FPZH inclusive. ComPrinter.isClosed is checked before each
            // one, so setting it stops the batch between invoices.
            for (int i = dycs.FPQH; i <= dycs.FPZH && !ComPrinter.isClosed; i++)
            {
                Fpxx fpxx = new Fpxx();
                fpxx.fpdm = dycs.FPDM;
                fpxx.fphm = Tools.FPHMTo8Wei(i);
                string code = dycs.addDyxx(fpxx.fpdm, fpxx.fphm, printMore(dycs, fpxx));
                // Only a non-0000 code replaces errCode, so the last failure wins: codes 0000,
                // 0007, 0000 return 0007.
                errCode = code.Equals("0000") ? errCode : code;
            }
            return errCode;
        }

        public string printMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return dycs.FPBS == "OFD" ? ofdPrintMore(dycs, fpxx) : pdfPrintMore(dycs, fpxx);
        }

        /// <summary>
        /// One number, or the range FPQH..FPZH.
        /// </summary>
        public string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            _webClient = new WEBClient();
            // A range runs only when FPZH exceeds FPQH. With FPQH 5 and FPZH 5, or with FPZH below
            // FPQH, only the single number FPQH is printed.
            return dycs.FPZH > dycs.FPQH ? printMore(dycs) : printOne(dycs);
        }
        #endregion
    }
}

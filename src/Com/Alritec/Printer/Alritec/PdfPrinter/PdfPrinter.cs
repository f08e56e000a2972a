using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Alritec.FTaxBase;
using Alritec.Framework.Plugin.Core.Util;

using Newtonsoft.Json;

using Alritec.Fwkp.BusinessObject;
using Alritec.Printer.Alritec.Com;
using log4net;

namespace Com.Alritec.Printer.Alritec.PdfPrinter
{
    /// <summary>
    /// Wraps the native PDFToX library to render PDF and OFD invoices as page images and print
    /// them.
    /// </summary>
    public class PdfPrinter
    {
        private WEBClient _webClient = null;
        private String _errMsg;
        // Define DLL interfaces
        [DllImport("PDFToX.dll")]
        public static extern int RegisterPDFToXWithKey(string key);
        /// <summary>
        /// Declarations without a calling convention use the platform default, while the later
        /// group is marked Cdecl; each must match how the native export was built, or the stack is
        /// corrupted on return.
        /// </summary>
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
        /// <summary>
        /// This overload takes a file name, and the one below takes the int handle from OpenPDF;
        /// the argument type picks which native call runs.
        /// </summary>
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
        /// <summary>
        /// The static field keeps the delegate passed to ExportIMG_EX reachable, so the garbage
        /// collector cannot free it while native code may still call it back.
        /// </summary>
        public static CB_PROGRESS callback;
        private void setByteBuf(byte[] buf, byte iValue)
        {
        }

        /// <summary>
        /// Returns null for any page and option handle.
        /// </summary>
        private string pdf2Image(int hpdf, int curPage, int hOption)
        {
            return null;
        }
        #region 实现了PrintDocument和WEBBrowse的两种实现版本
        /// <summary>
        /// The logger is shared by every PdfPrinter instance.
        /// </summary>
        private static log4net.ILog log = global::Alritec.Framework.Plugin.Core.Util.LogUtil.GetLogger<PdfPrinter>(); 
        /**
         *  打印------------pdf格式
         */
        public string pdfPrintOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }

        public string pdfPrintMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }

        public string ofdPrintOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }


        public string ofdPrintMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }

        /// <summary>
        /// Every print entry point below returns null whatever the request or invoice, so callers
        /// get no status string back.
        /// </summary>
        public string printOne(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }
        /// <summary>
        /// This overload takes no Fpxx; the overloads are chosen at compile time by the argument
        /// list.
        /// </summary>
        public string printOne(REQUEST_COMMON_DYCOMCS dycs)
        {
            return null;
        }
        //批量打印--pdf封装
        public string printMore(REQUEST_COMMON_DYCOMCS dycs)
        {
            return null;
        }

        public string printMore(REQUEST_COMMON_DYCOMCS dycs, Fpxx fpxx)
        {
            return null;
        }

        public string print(REQUEST_COMMON_DYCOMCS dycs)
        {
            return null;
        }
        #endregion
    }
}

using System.Collections;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Com.Alritec.Printer.Alritec.PdfPrinter;

namespace Com.Alritec.Printer.Alritec.PdfPrinter
{
    using System.Collections;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    /// <summary>
    /// Prints a request either straight to the printer or through a preview; the request is stored
    /// in m_dycs so the print event handlers can reach it.
    /// </summary>
    public class ImagePrinter
    {
        private int printNum;

        private ArrayList fileList;
        private global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS m_dycs;

        #region 构造函数
        /// <summary>
        /// Returns null for every request, so callers must accept a null result.
        /// </summary>
        public string print(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycs)
        {
            return null;
        }

		private void PrintPreview(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycs)
		{

		}

		private void docToPrint_BeginPrint(object sender, PrintEventArgs e)
		{

		}
		
		private void docToPrint_EndPrint(object sender, PrintEventArgs e)
		{

		}
		
		private void docToPrint_PrintPage(object sender, PrintPageEventArgs e)
		{

		}
        #endregion 构造函数
    }
}

/*
 * Prints a comma-separated list of image files, one per page and scaled to fit the margins, either
 * directly or through a modal preview. print keeps the request and the file list in fields and
 * checks every file before building a PrintDocument whose page handler reads them. printNum is
 * shared by the handlers and indexes the next file; BeginPrint and EndPrint reset it, so a preview
 * pass and a later print both start at the first file.
 */
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Com.Alritec.Printer.Alritec.PdfPrinter;

namespace Com.Alritec.Printer.Alritec.PdfPrinter
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    public class ImagePrinter
    {
        private int printNum;

        private ArrayList fileList;
        private global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS m_dycs;

        #region 构造函数
        /// <summary>
        /// Prints the image files named in FPDYMW (separated by ','), one a page, on DYJ; through a
        /// preview first when DYYL.
        /// </summary>
        public string print(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycs)
        {
            m_dycs = dycs;
            // A null list is treated as empty so Split does not throw.
            fileList = new ArrayList((dycs.FPDYMW ?? "").Split(','));
            // All files are checked before printing starts, so a missing one yields 0001 with
            // nothing printed.
            foreach (string file in fileList)
            {
                if (!File.Exists(file))
                {
                    return "0001";
                }
            }
            try
            {
                if (dycs.DYYL)
                {
                    PrintPreview(dycs);
                }
                else
                {
                    document(dycs).Print();
                }
                return "0000";
            }
            catch (Exception)
            {
                return "0005";
            }
        }

        private PrintDocument document(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycs)
        {
            PrintDocument docToPrint = new PrintDocument();
            if (!string.IsNullOrEmpty(dycs.DYJ))
            {
                docToPrint.PrinterSettings.PrinterName = dycs.DYJ;
            }
            docToPrint.BeginPrint += docToPrint_BeginPrint;
            docToPrint.PrintPage += docToPrint_PrintPage;
            docToPrint.EndPrint += docToPrint_EndPrint;
            return docToPrint;
        }

		private void PrintPreview(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycs)
		{
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = document(dycs);
                // Mono's preview toolbar (a ToolBar, tag 0 its print button; .NET's is a ToolStrip) only
                // logs a print, and its status dialog controller prints nothing from inside the preview.
                foreach (Control control in preview.Controls)
                {
                    ToolBar toolBar = control as ToolBar;
                    if (toolBar != null)
                    {
                        toolBar.ButtonClick += (sender, e) =>
                        {
                            if (Equals(e.Button.Tag, 0))
                            {
                                preview.Document.PrintController = new StandardPrintController();
                                // Print raises BeginPrint again, which resets printNum after the
                                // preview's own pass.
                                preview.Document.Print();
                            }
                        };
                    }
                }
                // ShowDialog blocks until the preview closes, so callers can delete the files once
                // print returns.
                preview.ShowDialog();
            }
		}

		private void docToPrint_BeginPrint(object sender, PrintEventArgs e)
		{
            printNum = 0;
		}
		
		private void docToPrint_EndPrint(object sender, PrintEventArgs e)
		{
            printNum = 0;
		}
		
		/// <summary>
		/// One image a page, fitted into the margins and shifted by XXTZ/XYTZ (mm).
		/// </summary>
		private void docToPrint_PrintPage(object sender, PrintPageEventArgs e)
		{
            using (Image image = Image.FromFile((string)fileList[printNum]))
            {
                Rectangle m = e.MarginBounds;
                // This uniform scale fits the image inside the margins without distortion. For
                // example, margins of 650x900 and a 1300x1800 image give min(0.5, 0.5) = 0.5.
                float scale = Math.Min((float)m.Width / image.Width, (float)m.Height / image.Height);
                // Dividing by 0.254 turns mm into the default hundredths of an inch, so an offset
                // of 2.54 mm moves the image 10 units.
                e.Graphics.DrawImage(image, m.Left + m_dycs.XXTZ / 0.254f, m.Top + m_dycs.XYTZ / 0.254f, image.Width * scale, image.Height * scale);
            }
            printNum++;
            // Another page is requested while files remain. With three files, the third page sets
            // printNum to 3 and ends the job.
            e.HasMorePages = printNum < fileList.Count;
		}
        #endregion 构造函数
    }
}

// Stand-in for the maker's print engine (Alritec.Fwkp.Print): draws an invoice's fields, line by
// line, with System.Drawing on a PrintDocument and sends it to the printer; nothing more.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Alritec.Fwkp.BusinessObject;

namespace Alritec.Fwkp.Print
{
    public class InvoicePrint
    {
        /// <summary>Page width in millimetres and font size in points of this layout.</summary>
        protected int pageWidth = 210;
        protected float fontSize = 10;
        private readonly string printer;
        private readonly int xOffset, yOffset;
        private readonly bool preview;

        /// <param name="printer">printer name; the default printer when empty</param>
        /// <param name="xOffset">shift to the right, in millimetres</param>
        /// <param name="yOffset">shift downwards, in millimetres</param>
        public InvoicePrint(string printer, int xOffset, int yOffset, bool preview)
        {
            this.printer = printer;
            this.xOffset = xOffset;
            this.yOffset = yOffset;
            this.preview = preview;
        }

        public void Print(Fpxx fpxx, Image image = null)
        {
            List<string> lines = new List<string>
            {
                fpxx.fpzl, "发票代码 " + fpxx.fpdm, "发票号码 " + fpxx.fphm, "开票日期 " + fpxx.kprq,
                "购买方 " + fpxx.gfmc + " " + fpxx.gfsh, "销售方 " + fpxx.xfmc + " " + fpxx.xfsh
            };
            foreach (Dictionary<SPXX, string> line in fpxx.spxx)
            {
                lines.Add(string.Join(" ", line.Values));
            }
            lines.Add("合计 " + fpxx.je + " " + fpxx.se);
            lines.Add("价税合计 " + fpxx.jshj);
            lines.Add("备注 " + fpxx.bz);

            PrintDocument doc = new PrintDocument();
            doc.DocumentName = fpxx.fpdm + "_" + fpxx.fphm;
            if (!string.IsNullOrEmpty(printer)) doc.PrinterSettings.PrinterName = printer;
            doc.DefaultPageSettings.PaperSize = new PaperSize("invoice", (int)(pageWidth / 0.254), 1169);
            doc.PrintPage += (sender, e) =>
            {
                e.Graphics.TranslateTransform(xOffset / 0.254f, yOffset / 0.254f);
                using (Font font = new Font("WenQuanYi Micro Hei", fontSize))
                {
                    float y = 20;
                    foreach (string text in lines)
                    {
                        e.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(20, y, pageWidth / 0.254f - 40, 200));
                        y += e.Graphics.MeasureString(text, font, (int)(pageWidth / 0.254f - 40)).Height + 4;
                    }
                    if (image != null) e.Graphics.DrawImage(image, 20, y, 200, 200);
                }
            };
            if (preview)
            {
                new PrintPreviewDialog { Document = doc }.ShowDialog();
            }
            else
            {
                doc.Print();
            }
        }
    }
}

namespace Alritec.Fwkp.Print.Projects.Lxfp
{
    /// <summary>The roll-paper layout: a narrow page in a smaller font.</summary>
    public class LxfpPrint : InvoicePrint
    {
        public LxfpPrint(string printer, int xOffset, int yOffset, bool preview)
            : base(printer, xOffset, yOffset, preview)
        {
            pageWidth = 76;
            fontSize = 8;
        }
    }
}

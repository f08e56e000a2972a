/*
 * Device login answer read from JSON by loginL45; an empty NSRSBH counts as a refused login.
 */
using Com.Alritec.Printer.Alritec.L45Printer;
using Alritec.Fwkp.BusinessObject;
namespace Com.Alritec.Printer.Alritec.L45Printer
{
    /// <summary>
    /// 从DY来的参数
    /// </summary>
    public class RESPONSE_COMMON_DYGJDL
    {
        public string NSRSBH;
        public string SBBH;
        public string ZDHM;
        public string GQSJ;

    }

}

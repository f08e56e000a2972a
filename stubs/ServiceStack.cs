// Stand-ins for ServiceStack's RouteAttribute and IReturn<T> (ServiceStack is not served here), and
// for the maker's C51 payload types (Com.Alritec.Fwkp.Print.Printer): only what the component reads.
using System;

namespace ServiceStack
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    public interface IReturn<T>
    {
    }
}

namespace Com.Alritec.Fwkp.Print.Printer
{
    /// <summary>One invoice to print: its FPDYMW, on the printer DYJ.</summary>
    public class FpPrinterRequest
    {
        public string FPDYMW { get; set; }
        public string DYJ { get; set; }
    }

    /// <summary>A range of invoices FPQH..FPZH of code FPDM held by the device at SBURL.</summary>
    public class FpBatchPrinterRequest
    {
        public string SBLX { get; set; }
        public string SBURL { get; set; }
        public string FPDM { get; set; }
        public int FPQH { get; set; }
        public int FPZH { get; set; }
        public string DYJ { get; set; }
    }
}

using System;
using System.Drawing.Printing;
using System.Collections.Generic;
using Alritec.Fwkp.BusinessObject;
using Newtonsoft.Json;
using Alritec.Printer.Alritec.Com;
using Alritec.Printer.Alritec.A10Printer;
using Alritec.Framework.Plugin.Core;
using System.Windows.Forms;

namespace Com.Alritec.Printer.Alritec.L45Printer
{
    public class L45Printer : global::Alritec.Printer.Alritec.A10Printer.Interface
    {
        /// <summary>
        /// The encoding name is passed straight to the base class unchanged.
        /// </summary>
        public L45Printer(String _encoding)
            : base(_encoding)
        {
        }
        /// <summary>
        /// Returns null for every url.
        /// </summary>
        public override String getUrl(String url)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so callers must check for null.
        /// </summary>
        public override Dictionary<String, Fpxx> parseContent()
        {
            return  null;
        }

        /// <summary>
        /// Always sets loginKey to an empty string and returns an empty string, so callers never
        /// get a null from this method.
        /// </summary>
        public static String loginL45(REQUEST_COMMON_DYCOMCS dycs, out String loginKey)
        {
            loginKey = "";
            return "";
        }

        /// <summary>
        /// Always returns null here.
        /// </summary>
        public static String print(REQUEST_COMMON_DYCOMCS dycs)
        {
            return  null;
        }
    }
}

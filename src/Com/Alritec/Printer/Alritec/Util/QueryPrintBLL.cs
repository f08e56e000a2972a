/*
 * Exposes grid building, grid printing and tax-card queries to callers. As written, each method
 * returns a fixed value without reading its arguments or the instance fields. The bool methods
 * report true, the period queries 0, the date query DateTime.MinValue and the month query null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using System.Data;
using System.Windows.Forms.VisualStyles;
using Alritec.Framework.Plugin.Core;
using Alritec.Framework.Plugin.Core.Controls;
using Alritec.Framework.Plugin.Core.PrintGrid;
using Alritec.Framework.Plugin.Core.Util;
using System.Xml.Serialization;

namespace Com.Alritec.Printer.Alritec.Util
{
    public class QueryPrintBLL
    {
        private global::Alritec.FTaxBase.TaxCard taxCard = new global::Alritec.FTaxBase.TaxCard();
        private DataTable dataTable = new DataTable();
        private ILog loger = LogUtil.GetLogger<QueryPrintBLL>();

        /// <summary>
        /// Returns true whatever grid or entity is passed.
        /// </summary>
        public bool MakeTable(
            ref CustomStyleDataGrid dataGridView,
            QueryPrintEntity queryPrintEntity)
        {
            return true;
        }

        public bool PrintTable(
            ref CustomStyleDataGrid dataGridView,
            string strTitle,
            List<PrinterItems> _PIHead,
            List<PrinterItems> _PIFoot,
            bool _bShow,
            string configname)
        {
            return true;
        }

        /// <summary>
        /// Gives the same result as PrintTable; the serial flag and showText do not change it.
        /// </summary>
        public bool PrintTableSerial(
            ref CustomStyleDataGrid dataGridView,
            string strTitle,
            List<PrinterItems> _PIHead,
            List<PrinterItems> _PIFoot,
            bool _bShow,
            bool _isSerialPrint,
            string showText,
            string configname)
        {
            return true;
        }

        public bool GetTaxcardVersion()
        {
            return true;
        }
        
        public bool IsLocked()
        {
            return true;
        }

        /// <summary>
        /// Returns 0 for the current period, as GetLastRepPeroid does for the last one.
        /// </summary>
        public int GetCurrentRepPeriod()
        {
            return 0;
        }

        public int GetLastRepPeroid()
        {
            return 0;
        }

        /// <summary>
        /// default for DateTime is DateTime.MinValue, midnight on 1 January of year 1.
        /// </summary>
        public DateTime GetCurrentDate()
        {
            return default;
        }

        /// <summary>
        /// Returns null, so callers must handle a missing month string.
        /// </summary>
        public string GetCurrentMonth()
        {
            return null;
        }
    }
}

/*
 * Holds a printing helper whose request-based constructor builds a list of query print entities by
 * passing the request through three conversion steps in turn. The current entity field is added to
 * the list between the second and third steps. Each print method returns an empty string, and the
 * grid and conversion methods have empty bodies.
 */
using Alritec.Framework.Plugin.Core.Controls;
using Com.Alritec.Printer.Alritec.Util;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace Com.Alritec.Printer.Alritec.FpQueryPrinter
{
    class FpQueryPrint
    {
        private object m_queryPrintBLL;
        private object m_commFun;
        private List<InvTypeEntity> m_InvTypeEntityList;
        private List<InvTypeEntity> m_InvTypeEntityListPrint;
        private object loger;
        public List<PrintEntity> m_PrintEntityList;
        private List<ItemEntity> m_ItemsList;
        private object m_QueryPrintEntity;
        private List<QueryPrintEntity> m_QueryPrintEntityList;
        private object m_invStatBLL;
        private object customStyleDataGridHZB;
        private object customStyleDataGridQDB;
        private object customStyleDataGridYDZLB;
        private Dictionary<string, double> hzbDict;
        private bool m_bShow;
        private object strHead;
        private object strHeadQD;
        /// <summary>
        /// Order matters: whatever m_QueryPrintEntity holds after the HZB and QDB steps becomes the
        /// single list entry, before the YDZLB step runs.
        /// </summary>
        public FpQueryPrint(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycomcs)
        {
            m_QueryPrintEntityList = new List<QueryPrintEntity>();
            dycomcsToQueryPrintEntityHZB(dycomcs);
            dycomcsToQueryPrintEntityQDB(dycomcs);
            // The cast is from object: a null value is added as a null entry, while a value of
            // another type throws InvalidCastException.
            m_QueryPrintEntityList.Add((QueryPrintEntity)m_QueryPrintEntity);
            dycomcsToQueryPrintEntityYDZLB(dycomcs);
        }

        private void dycomcsToQueryPrintEntityHZB(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycomcs)
        {
        }

        private void dycomcsToQueryPrintEntityQDB(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycomcs)
        {
        }

        private void dycomcsToQueryPrintEntityYDZLB(global::Alritec.Printer.Alritec.Com.REQUEST_COMMON_DYCOMCS dycomcs)
        {
        }

        /// <summary>
        /// The list passed in is not stored, so m_QueryPrintEntityList stays null after this
        /// constructor.
        /// </summary>
        public FpQueryPrint(List<QueryPrintEntity> printEntityList)
        {
        }

        /// <summary>
        /// Returns an empty string, not null.
        /// </summary>
        public string PrintTableHZB()
        {
            return "";
        }

        public string PrintTableQDB()
        { return ""; }

        public string PrintTableYDZLB()
        { return ""; }

        protected virtual void InsertGridColumnHZB()
        {
        }

        protected virtual void InsertGridColumnYDZLB()
        {
        }
        protected virtual void InsertGridColumnQDB()
        {}

        /// <summary>
        /// The grid is passed by ref, so the caller's variable can be replaced with another grid
        /// instance.
        /// </summary>
        private void CreateDataGrid(ref CustomStyleDataGrid dataGridView, QueryPrintEntity queryPrintEntity)
        {
        }
    }
}

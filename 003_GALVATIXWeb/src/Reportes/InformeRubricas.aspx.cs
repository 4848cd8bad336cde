/*
 * Shows the Rubricas.rdlc local report to users whose profile has the Gasto flag set. On the first
 * request it binds odsRubricas as dsRubricas and refreshes the viewer without parameters.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GALVATIX.BL;

namespace GALVATIX.Web.Reportes
{
    public partial class InformeRubricas : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region control de acceso según perfil
            // Gated by the same Gasto flag as the Gastos and Proveedores reports.
            if (Session["Usuario"] == null || ((GALVATIX.DL.Usuario)Session["Usuario"]).Gasto == false)
            {
                Response.Redirect(@"~\no_autorizado.aspx");
            }
            #endregion
            // Configured once, on the first request only.
            if (!IsPostBack)
            {

                #region carga del informe
                ReportViewer1.Visible = true;
                ReportViewer1.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath
                    = Server.MapPath("~/Reportes/Rubricas.rdlc");
                ReportViewer1.LocalReport.DataSources.Clear();

                // dsRubricas has to match the dataset name in Rubricas.rdlc.
                Microsoft.Reporting.WebForms.ReportDataSource datasource
                    = new Microsoft.Reporting.WebForms.ReportDataSource("dsRubricas", odsRubricas);
                ReportViewer1.LocalReport.DataSources.Add(datasource);
                #endregion

                //No parameters
                ReportViewer1.LocalReport.Refresh();
            }
        }
        #region Generated Code
        /// <summary>
        /// Returns base.Master unchanged.
        /// </summary>
        public new MasterPage Master
        {
            get { return ((MasterPage)(base.Master)); }
        }
        #endregion
    }
}

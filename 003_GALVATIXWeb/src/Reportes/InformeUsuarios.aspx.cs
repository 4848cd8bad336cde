/*
 * Report page for session users with the Administracion flag. On the first request it sets up
 * ReportViewer1 in local mode with Usuarios.rdlc and feeds it the rows of odsUsuarios.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GALVATIX.BL;
using GALVATIX.DL;
using Microsoft.Reporting.WebForms;

namespace GALVATIX.Web.Reportes
{
    public partial class InformeUsuarios : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Usuario"] == null || ! ((GALVATIX.DL.Usuario)Session["Usuario"]).Administracion)
                Response.Redirect("~\\no_autorizado.aspx");
            if (!IsPostBack)
            {
                ReportViewer1.Visible = true;
                ReportViewer1.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Reportes/Usuarios.rdlc");
                ReportViewer1.LocalReport.DataSources.Clear();
                // The name dsUsuarios must match the dataset name declared in the report
                // definition, or local processing cannot find its data.
                ReportDataSource rd = new ReportDataSource("dsUsuarios", odsUsuarios);
                ReportViewer1.LocalReport.DataSources.Add(rd);
                ReportViewer1.LocalReport.Refresh();
            }
        }
    }
}

/*
 * Shows the client list as a local report built from Clientes.rdlc and the odsClientes data
 * source, for users with Presupuesto or Factura.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Web.UI.WebControls;

namespace GALVATIX.Web.Reportes
{
    public class InformeClientes : System.Web.UI.Page
    {
        protected ReportViewer ReportViewer1;
        protected ObjectDataSource odsClientes;

        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // && binds tighter than ||, so the redirect happens when there is no user, or when
            // both Presupuesto and Factura are false. A user with only Factura stays.
            if (Session["Usuario"] == null || (!((DL.Usuario)Session["Usuario"]).Presupuesto) && (!((DL.Usuario)Session["Usuario"]).Factura)) Response.Redirect("~\\no_autorizado.aspx");
            // The viewer is configured only on the first request, and Refresh processes the report
            // with the data source just added.
            if (!IsPostBack)
            {
                ReportViewer1.Visible = true;
                ReportViewer1.ProcessingMode = ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Reportes/Clientes.rdlc");
                ReportViewer1.LocalReport.DataSources.Clear();

                ReportDataSource datasource = new ReportDataSource("dsClientes", this.odsClientes);
                ReportViewer1.LocalReport.DataSources.Add(datasource);
                ReportViewer1.LocalReport.Refresh();
            }
        }
    }
}

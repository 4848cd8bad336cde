/*
 * Lets users whose session Usuario has Factura find an invoice in a filtered list, open it and
 * print it as a local report. Selecting a row in GridView1 replaces the list and search table with
 * GridViewUnico and GridView2, both rebound at that moment. The Imprimir command from
 * GridViewUnico hides every grid and table and passes odsFactura and odsDatosPropios to
 * ReportViewer1 as the report's two data sources.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.Reporting.WebForms;

namespace GALVATIX.Web.Reportes
{
    public class FacturaParaElCliente : System.Web.UI.Page
    {
        protected HtmlTable HeaderTable;
        protected ValidationSummary ValidationSummaryMessage;
        protected HtmlTable SearchTable;
        protected Label lblFilter;
        protected TextBox txtFilter;
        protected Button btnFilter;
        protected Label lblOrdenarPor;
        protected DropDownList ddlOrdenar;
        protected HtmlTable GridViewTable;
        protected GridView GridView1;
        protected GridView GridViewUnico;
        protected HtmlTable LineasTable;
        protected GridView GridView2;
        protected ReportViewer ReportViewer1;
        protected ObjectDataSource odsFactura;
        protected ObjectDataSource odsDatosPropios;
        protected ObjectDataSource odsGeneral;
        protected ObjectDataSource odsUnaFactura;
        protected ObjectDataSource odsGeneralLineas;

        /// <summary>
        /// Casts the base Master to the site's MasterPage so status messages can be set. A
        /// different master type makes the cast throw.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Checked on every request; a missing Usuario in session is sent away as well.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Factura) Response.Redirect("~\\no_autorizado.aspx");
            // Focus and the first bind of the invoice list happen only on the first request.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        /// <summary>
        /// Binds GridView1 and shows any binding exception as a red, HTML-encoded status instead of
        /// throwing.
        /// </summary>
        private void Enlazar_datos()
        {
            try
            {
                GridView1.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e)
        {
        }

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches from the list to the single-invoice view. If either bind throws, the message is
        /// shown in red and the visibility changes made so far stay in effect.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                GridViewUnico.Visible = true;
                GridViewUnico.DataBind();

                GridView1.Visible = false;
                SearchTable.Visible = false;

                // GridView2 is shown and bound after GridViewUnico, so both grids reflect the row
                // just selected in GridView1.
                GridView2.Visible = true;
                GridView2.DataBind();

            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido seleccionar la factura solicitada. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Clears any earlier status, then rebinds the list for the current filter.
        /// </summary>
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        protected void GridView2_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Printing hides the header and search tables and all grids so only the report viewer is shown.
        /// </summary>
        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Only Imprimir is handled; any other command from GridViewUnico does nothing here.
            switch (e.CommandName)
            {
                case "Imprimir":

                    HeaderTable.Visible = false;
                    SearchTable.Visible = false;
                    GridView1.Visible = false;
                    GridView2.Visible = false;
                    GridViewUnico.Visible = false;

                    ReportViewer1.Visible = true;
                    // Local processing renders the report definition on the web server from the
                    // data sources added below.
                    ReportViewer1.ProcessingMode = ProcessingMode.Local;
                    // MapPath turns the application-relative path into a disk path, and
                    // Factura.rdlc has to exist there when the viewer renders.
                    ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Reportes/Factura.rdlc");
                    // Clearing first means each Imprimir starts from exactly the two sources added
                    // here.
                    ReportViewer1.LocalReport.DataSources.Clear();

                    // Each dataset the report definition declares needs a data source registered
                    // under the same name, here "Datos" and "DatosPropios".
                    ReportDataSource rdFactura = new ReportDataSource("Datos", this.odsFactura);
                    ReportViewer1.LocalReport.DataSources.Add(rdFactura);

                    ReportDataSource rdDatosPropios = new ReportDataSource("DatosPropios", this.odsDatosPropios);
                    ReportViewer1.LocalReport.DataSources.Add(rdDatosPropios);
                    break;
            }
        }
    }
}

/*
 * A user with the Presupuesto flag searches a filterable list of budgets in GridView1, selects
 * one, and prints it. Selecting hides the list and search bar, then shows and binds GridViewUnico
 * and GridView2. An Imprimir command from GridViewUnico hides the header and every grid and shows
 * ReportViewer1. The viewer is loaded with Presupuesto.rdlc and two data sources. Errors and
 * progress go through Master.SetStatus.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GALVATIX.BL;
using System.Drawing;
using GALVATIX.DL;
using Microsoft.Reporting.WebForms;

namespace GALVATIX.Web.Reportes
{
    public partial class PresupuestoParaElCliente : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Anyone without a session user or without the Presupuesto flag is redirected before
            // any binding happens.
            if (Session["Usuario"] == null || !((GALVATIX.DL.Usuario)Session["Usuario"]).Presupuesto)
                Response.Redirect("~\\no_autorizado.aspx");
            // The list is bound only on the first request. Later postbacks rely on view state or
            // explicit rebinds.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }
        /// <summary>
        /// Binding failures are caught and shown as a red status message instead of propagating.
        /// </summary>
        private void Enlazar_datos()
        {
            try
            {
                GridView1.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e)
        {
        }
        
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Both detail grids are bound explicitly here, right after being made visible, because
        /// nothing binds them on load. A failure leaves the message in red instead of throwing.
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
                GridView2.Visible = true;
                GridView2.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido seleccionar el presupuesto solicitado. Razón :" + ex.Message, Color.Red);
            }
        }
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        /// <summary>
        /// Filtering clears the status and rebinds the list.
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
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message , Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }
        protected void GridView2_PreRender(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// These handlers copy the data method's int return value into AffectedRows. A null return
        /// leaves it unchanged, and any non-int return makes the cast throw.
        /// </summary>
        protected void odsGeneralLineas_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Only the Imprimir command is handled. Everything but the report viewer is hidden, so the
        /// printed budget fills the page.
        /// </summary>
        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Imprimir")
                {
                HeaderTable.Visible = false;
                SearchTable.Visible = false;
                GridView1.Visible = false;
                GridView2.Visible = false;
                GridViewUnico.Visible = false;
                
                ReportViewer1.Visible = true;
                ReportViewer1.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
                ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Reportes/Presupuesto.rdlc");
                // Clearing first means the report holds only the two sources added below. Their
                // names, Datos and DatosPropios, must match the datasets declared in
                // Presupuesto.rdlc.
                ReportViewer1.LocalReport.DataSources.Clear();
                ReportDataSource rdPresupuesto = new ReportDataSource("Datos", odsPresupuesto);
                ReportViewer1.LocalReport.DataSources.Add(rdPresupuesto);

                ReportDataSource rdDatosPropios = new ReportDataSource("DatosPropios", odsDatosPropios);
                ReportViewer1.LocalReport.DataSources.Add(rdDatosPropios);
 

                }

        }

    }
}

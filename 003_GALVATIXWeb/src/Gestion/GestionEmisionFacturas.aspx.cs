/*
 * Shows a filterable grid of invoices to users whose session record has the Factura flag, and lets
 * them issue one. Selecting a row hides the list and search box and shows that invoice's header in
 * GridViewUnico and its lines in GridView2. The "Emitir" command on the header uses the key still
 * selected in GridView1, then restores the list. Every outcome is reported through the master
 * page's status line.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using GALVATIX.DL;
using System.Drawing;

// Página de emisión de facturas: se selecciona una factura, se muestran su cabecera y sus líneas
// y se puede emitir.
namespace GALVATIX.Web.Gestion
{
    public partial class GestionEmisionFacturas : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // The null check comes first, so the Usuario cast only runs when a session user
            // exists.
            if (Session["Usuario"] == null || ((Usuario)Session["Usuario"]).Factura == false)
            {
              // The single-argument Redirect ends the request, so no later code runs for a
              // rejected user.
              Response.Redirect("~\\no_autorizado.aspx");
            }
            // The list is bound only on the first request; after that it is rebound only by
            // filtering or issuing.
            if (!IsPostBack)
            {
                
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        private void Enlazar_datos()
        {

            // Binding errors are caught and shown as a red status message rather than being thrown
            // to the page.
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

        /*Evento enlazado al gridview de Maestros*/
        protected void GridView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                // The detail grids are bound only inside this handler, so they show the row that
                // was just selected.
                GridViewUnico.Visible = true;
                GridViewUnico.DataBind();
                GridView1.Visible = false;
                SearchTable.Visible = false;
                GridView2.Visible = true;
                GridView2.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido seleccionar la factura solicitada. Razón :" + ex.Message, Color.Red);
            }
        }

        /*Evento enlazado al gridview de Líneas*/
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /*Evento que se desencadena en el botón de filtrado, y llama a Enlazar_datos() */
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Enlazar_datos traps its own binding errors, so this catch only sees failures
                // from outside the binding.
                Master.CleanStatus();
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message != String.Empty)
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
                }
            }
        }


        protected void GridView2_PreRender(object sender, System.EventArgs e)
        {
        }

        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Emitir")
            {
                Master.CleanStatus();
                try
                {
                    var repositorio = new FacturaRepository();
                    // With no selected row, SelectedDataKey is null and the failure reaches the
                    // catch below. Any return value from Emitir is ignored, so any call that does
                    // not throw counts as success.
                    repositorio.Emitir((int)GridView1.SelectedDataKey.Value);
                    GridView2.Visible = false;
                    GridViewUnico.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    // Rebinding after the issue lets the list show the invoice's new state.
                    Enlazar_datos();
                    Master.SetStatus("Factura emitida", Color.Blue);
                }
                catch (Exception ex)
                {
                    Master.SetStatus("Se ha producido un error al intentar emitir la factura. Razón :" + ex.Message, Color.Red);
                }
            }
        }

        /// <summary>
        /// Hides Page.Master with the project's MasterPage type, so SetStatus and CleanStatus can
        /// be called directly.
        /// </summary>
        public new MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
    }
}

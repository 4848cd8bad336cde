/*
 * Lets a user pick a budget from a searchable list and recalculate its total. Choosing a row in
 * GridView1 hides the list and shows that budget alone in GridViewUnico, with its lines in
 * GridView2. The Recalcular command on that single view passes the selected row's key to the
 * repository and then returns to the rebound list. Results and errors go to the master page's
 * status line.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace GALVATIX.Web.Gestion {
    public partial class GestionRecalculoPresupuestos : System.Web.UI.Page {
        #region Load/PreRender/Error

        protected void Page_Load(object sender, EventArgs e) {
            #region Permisos
            GALVATIX.DL.Usuario usuario = (GALVATIX.DL.Usuario)Session["Usuario"];
            // Only users with the Presupuesto permission may recalculate; checked on every
            // request.
            if (usuario == null || !usuario.Presupuesto) {
                Response.Redirect("~\\no_autorizado.aspx");
            }
            #endregion
            // The list binds only on the first request; postbacks rebuild it from view state, so
            // its selected row is still there when Recalcular runs.
            if (!Page.IsPostBack) {

                txtFilter.Focus();
                Enlazar_datos();
            }
        }
        private void Enlazar_datos() {
            try {
                GridView1.DataBind();
            } catch (Exception ex) {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e) {
        }

        protected void Page_PreRenderComplete(object sender, System.EventArgs e) {
        }
        #endregion

        #region GridView
        /// <summary>
        /// Both detail grids are shown and bound once the selection has changed, and the list is
        /// hidden but keeps its selection.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                Master.CleanStatus();
                this.GridViewUnico.Visible = true;
                this.GridViewUnico.DataBind();
                this.GridView1.Visible = false;
                this.SearchTable.Visible = false;
                this.GridView2.Visible = true;
                GridView2.DataBind();

            } catch (Exception ex) {
                Master.SetStatus("No se ha podido seleccionar el presupuesto solicitado. Razón :" + ex.Message, Color.Red);
            }
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e) {

        }
        #endregion

        protected void btnFilter_Click(object sender, EventArgs e) {
            try {
                Master.CleanStatus();
                Enlazar_datos();
            } catch (Exception ex) {
                if (ex.InnerException != null && ex.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        protected void GridView2_PreRender(object sender, EventArgs e) {

        }
        /// <summary>
        /// Copies the data layer's return value into AffectedRows; it must be a boxed int, and a
        /// null return leaves the count unchanged.
        /// </summary>
        protected void odsGeneralLineas_Deleted(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e) {
            if (e.CommandName == "Recalcular") {
                Master.CleanStatus();
                try {
                    GALVATIX.DL.PresupuestoRepository repository = new GALVATIX.DL.PresupuestoRepository();
                    // The key comes from the hidden list, so a row must still be selected there
                    // and its key must be an int; on success every detail view is hidden, and the
                    // list is restored and rebound.
                    repository.RecalcularTotal((int)this.GridView1.SelectedDataKey.Value);
                    GridView2.Visible = false;
                    GridViewUnico.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    Enlazar_datos();
                    Master.SetStatus("Presupuesto recalculado", Color.Blue);
                } catch (Exception ex) {
                    // With no selected row, SelectedDataKey is null and the resulting exception
                    // also lands here, leaving the detail views on screen.
                    Master.SetStatus("Se ha producido un error al intentar recalcular el presupuesto. Razón :" + ex.Message, Color.Red);
                }
            }
        }
    }
}

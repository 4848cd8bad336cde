/*
 * Maintains the product-type records for users whose session Usuario has the Presupuesto
 * permission. A grid lists the records and can be filtered, and a FormView, shown in place of the
 * grid and search table, inserts or edits one record. Delete, insert and update each pass a
 * refresh check before they run. After they run, the page reports either the data-source exception
 * or the affected-row count, which the three ObjectDataSource handlers at the end copy from the
 * data methods' return values. The page rebinds the grid through Enlazar_datos, which turns
 * binding errors into a red status message on the master page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace GALVATIX.Web.Gestion
{
    public class GestionTipoProducto : System.Web.UI.Page
    {
        protected HtmlTable HeaderTable;
        protected ValidationSummary ValidationSummaryMessage;
        protected HtmlTable SearchTable;
        protected Label lblFilter;
        protected TextBox txtFilter;
        protected Button btnFilter;
        protected Button btnAñadirRegistro;
        protected Label lblOrdenarPor;
        protected DropDownList ddlOrdenar;
        protected HtmlTable GridViewTable;
        protected GridView GridView1;
        protected HtmlTable BodyTable;
        protected FormView FormView1;
        protected ObjectDataSource odsGeneral;
        protected ObjectDataSource odsDetalle;

        /// <summary>
        /// Casts the base Master to the site's MasterPage type so the handlers can call SetStatus
        /// and CleanStatus. If the page runs under any other master, the cast throws
        /// InvalidCastException.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the permission cannot be skipped by
            // posting back; a missing Session["Usuario"] is sent away as well.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Presupuesto) Response.Redirect("~\\no_autorizado.aspx");
            // Initial focus and the first bind happen only on the first request. On postbacks, the
            // event handlers below decide when the grid is rebound.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }

            //asignamos el botón por defecto
            this.Page.Master.Page.Form.DefaultButton = this.btnFilter.UniqueID;
        }

        /// <summary>
        /// Rebinds GridView1 to its data source. Any exception from the bind is caught here and
        /// shown as a red status with its message HTML-encoded, so callers carry on normally after
        /// a failed bind.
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

        /// <summary>
        /// Passes unhandled page errors to the shared ErrorInesperado routine.
        /// </summary>
        public void Page_Error(object sender, EventArgs e)
        {
            GALVATIX.BL.Genericas.ErrorInesperado();
        }

        /// <summary>
        /// Calls StampRefreshDetection on every request, after all PreRender work. The Deleting,
        /// Inserting and Updating handlers depend on IsPageRefresh from the same class to detect a
        /// repeated post.
        /// </summary>
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            GALVATIX.BL.Genericas.StampRefreshDetection();
        }

        /// <summary>
        /// Puts the page into add mode: the form opens empty in Insert mode, and the grid and
        /// search table stay hidden until ItemInserted, a cancelled insert or Cancel shows them
        /// again.
        /// </summary>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
        }

        #region Ejecución del Borrar

        /// <summary>
        /// Runs before the delete method. When IsPageRefresh returns true, setting e.Cancel stops
        /// the delete, so reloading the page after a deletion does not send the delete again, and
        /// the grid is rebound to show the current rows.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (GALVATIX.BL.Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", System.Drawing.Color.Green);
                e.Cancel = true;
                Enlazar_datos();
            }
        }

        /// <summary>
        /// Reports the outcome of a delete. The inner exception is preferred because the
        /// ObjectDataSource calls its data method through reflection and wraps what that method
        /// throws. Setting ExceptionHandled keeps the exception from being rethrown.
        /// </summary>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);
                e.ExceptionHandled = true;
            }
            else
            {
                // The rebind comes before the count check so the removed row is already gone from
                // the grid. AffectedRows is the count copied in by the data source's Deleted
                // handler (see odsGeneral_Deleted): a return of 0 gives the red "not deleted"
                // message, and a return of 1 gives "Registro borrado".
                Enlazar_datos();

                //control de concurrencia
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro borrado", System.Drawing.Color.SteelBlue);
            }
        }
        #endregion

        #region Ejecución del Modificar

        /// <summary>
        /// Selecting a row opens the form in Edit mode and hides the list. Which record the form
        /// shows is left to the form's data source.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                FormView1.Visible = true;
                FormView1.ChangeMode(FormViewMode.Edit);
                GridView1.Visible = false;
                SearchTable.Visible = false;
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + Server.HtmlEncode(ex.Message), System.Drawing.Color.Red);
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Make sure we aren't in header/footer rows
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The data item is expected to be a TipoProducto; any other type leaves tipoProducto
                // null and the next lines throw.
                var tipoProducto = e.Row.DataItem as DL.TipoProducto;

                // The delete button must stay the first control of the first column, or this cast
                // throws. For ID 7 and description Tubo the dialog reads "Atención, se borrarán
                // los datos de 7-Tubo." If the user declines, "return false" stops the postback,
                // so RowDeleting never runs.
                var deleteButton = (ImageButton)e.Row.Cells[0].Controls[0];
                // The description is escaped for JavaScript so a quote in it cannot end the
                // string inside confirm.
                deleteButton.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(tipoProducto.TipoProductoID.ToString()) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(tipoProducto.Descripcion).Replace("'", "\"") + ".\\n\\n ¿Esta seguro?'))return false");
            }
        }

        /// <summary>
        /// Only Cancel is handled here. It returns the form to ReadOnly, hides it, shows the list
        /// again and rebinds it. Other command names are left to the FormView's own handling.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, System.Web.UI.WebControls.FormViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", System.Drawing.Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    Enlazar_datos();
                    break;
            }
        }

        #endregion

        #region Ejecución del Insertar

        /// <summary>
        /// Same refresh check as RowDeleting. When it fires, the insert is cancelled and the page
        /// goes back to the list view, with BodyTable made visible.
        /// </summary>
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
            if (GALVATIX.BL.Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", System.Drawing.Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                SearchTable.Visible = true;
                Enlazar_datos();
            }
        }

        /// <summary>
        /// On failure, KeepInInsertMode leaves the form open with the typed values so the user can
        /// correct them and save again. On success, the form closes and the list is rebound. The
        /// count comes from odsDetalle_Inserted: a return of 1 reports success, and any other
        /// value, such as 0, reports the record as not added.
        /// </summary>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);

                e.ExceptionHandled = true;
                e.KeepInInsertMode = true;
            }
            else
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no añadido.", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro añadido correctamente", System.Drawing.Color.SteelBlue);
            }
        }

        #endregion

        #region Ejecución del Actualizar

        /// <summary>
        /// Same refresh check as the insert and delete paths. A cancelled update sends the user
        /// back to the list without saving.
        /// </summary>
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
            if (GALVATIX.BL.Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", System.Drawing.Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                SearchTable.Visible = true;
                Enlazar_datos();
            }
        }

        /// <summary>
        /// On failure, KeepInEditMode keeps the edited values on screen. On success, a count other
        /// than 1 covers two cases: an update that changed nothing, or a row that no longer exists.
        /// </summary>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + Server.HtmlEncode(e.Exception.InnerException.Message), System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + Server.HtmlEncode(e.Exception.Message), System.Drawing.Color.Red);

                e.ExceptionHandled = true;
                e.KeepInEditMode = true;
            }
            else
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;

                //control de concurrencia
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro modificado", System.Drawing.Color.SteelBlue);
            }
        }

        #endregion

        protected void FormView1_DataBound(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the status first so an earlier message does not stay next to the freshly filtered
        /// rows.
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

        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the int returned by the delete method into AffectedRows, which is the count
        /// RowDeleted checks. A null return leaves the default count in place, and a non-int return
        /// makes the cast throw.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Same copy for the update method, giving ItemUpdated its count. For example, a return of
        /// 0 leads to the "Modificación no grabada" warning.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /// <summary>
        /// Same copy for the insert method, which ItemInserted compares with 1.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }
    }
}

/*
 * Maintains Municipio records: GridView1 lists them under a search box, and FormView1 replaces the
 * list to add or edit one record, with the list coming back after a save, a cancel or a detected
 * refresh. Rows are deleted from the grid after a browser confirm. The delete, insert and update
 * handlers each check Genericas.IsPageRefresh first and cancel the operation when it returns true,
 * while Genericas.StampRefreshDetection runs late in every request. Outcomes reach the completion
 * handlers as AffectedRows, filled from the business methods' int results by the data source
 * status handlers, and are reported through the master's status.
 */
using GALVATIX.BL;
using GALVATIX.DL;
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GALVATIX.Web.Gestion
{
    public partial class GestionMunicipios : Page
    {
        /// <summary>
        /// Typed access to the master page's SetStatus and CleanStatus; the explicit cast throws
        /// under any other master type.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission is checked on every request; the first bind runs only on the first.
            // Only users with the Administracion flag may manage municipalities.
            if (Session["Usuario"] == null || ((Usuario)Session["Usuario"]).Administracion == false)
            {
                // A one-argument Redirect ends the response, so the code below only runs for
                // permitted users.
                Response.Redirect("~\\no_autorizado.aspx");
            }
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
            // Set on every request, postbacks included, so pressing Enter submits through
            // btnFilter; UniqueID gives the button's full name across the master's naming
            // containers.
            this.Page.Master.Page.Form.DefaultButton = btnFilter.UniqueID;
        }

        /// <summary>
        /// Binds GridView1 and reports any failure as a red status message without rethrowing.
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
        #region Errores no controlados
        public void Page_Error(object sender, System.EventArgs e)
        {
            // Page_Error fires for exceptions not handled elsewhere in this page, and each one is
            // passed to Genericas.ErrorInesperado.
            Genericas.ErrorInesperado();
        }
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            // PreRenderComplete comes after all postback event handlers, so this stamp is taken
            // once per request, after any insert, update or delete has been decided.
            Genericas.StampRefreshDetection();
        }
        #endregion
        #region Insercion registros
        /// <summary>
        /// Shows an empty FormView1 in insert mode and hides the list and search table so only the
        /// form is on screen.
        /// </summary>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
           
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
           
        }
        #endregion
        #region Grid
        
        /// <summary>
        /// When Genericas.IsPageRefresh returns true, the delete is cancelled before reaching the
        /// data source and the list is rebound, so the repeated request removes nothing.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                Enlazar_datos();
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Errors are shown and marked handled; otherwise the list is rebound first and the outcome
        /// shown afterwards, where any AffectedRows other than 1 means no row was removed.
        /// </summary>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, System.Drawing.Color.Red);
                }
                e.ExceptionHandled = true;
                return;
            }
            Enlazar_datos();
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
            }
            else
            {
                Master.SetStatus("Registro borrado", System.Drawing.Color.SteelBlue);
            }

        }
        
        /// <summary>
        /// Swaps the list for FormView1 in edit mode; the list returns through the cancel, updated
        /// or refresh branches.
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
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + ex.Message, Color.Red);
            }
        }
        /// <summary>
        /// Quote replacement runs after encoding: a Nombre of A'B becomes A\'B and then A\"B, so
        /// the dialog shows A"B after the Codigo_INE and a dash.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Municipio municipio = e.Row.DataItem as Municipio;
                // The first control of the first cell must be the delete ImageButton for this cast
                // to succeed; its onclick returns false when the user declines, which stops the
                // postback.
                ImageButton btn = (ImageButton)e.Row.Cells[0].Controls[0];
                // The name is escaped for the JavaScript string, so a quote in it cannot end the
                // confirm text.
                btn.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(municipio.Codigo_INE) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(municipio.Nombre).Replace("'","\"") + ".\\n\\n ¿Esta seguro?'))return false");
            }
        }
        #endregion
        #region Eventos Formulario
        /// <summary>
        /// Cancel discards the form and restores the list and search table, rebinding GridView1 so
        /// it shows current data.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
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
        /// <summary>
        /// A detected refresh cancels the insert and shows the list again; this branch also makes
        /// BodyTable visible, which the other paths back to the list do not touch.
        /// </summary>
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {

            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                SearchTable.Visible = true;
                Enlazar_datos();

            }
        }
        /// <summary>
        /// A failed insert keeps insert mode with the typed values; otherwise the list is restored
        /// and rebound before the message, which requires exactly one added row.
        /// </summary>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, System.Drawing.Color.Red);
                }
                e.ExceptionHandled = true;
                e.KeepInInsertMode = true;
                return;
            }
            FormView1.Visible = false;
            GridView1.Visible = true;
            Enlazar_datos();
            SearchTable.Visible = true;
            
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no añadido.", System.Drawing.Color.Red);
            }
            else
            {
                Master.SetStatus("Registro añadido correctamente", System.Drawing.Color.SteelBlue);
            }

        }
        /// <summary>
        /// Same refresh guard as for inserts, applied to edits.
        /// </summary>
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
            if (Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                BodyTable.Visible = true;
                FormView1.Visible = false;
                GridView1.Visible = true;
                SearchTable.Visible = true;
                Enlazar_datos();

            }
        }
        /// <summary>
        /// Failure keeps edit mode with the input; otherwise the list comes back, is rebound, and
        /// the message says whether exactly one row was written.
        /// </summary>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                {
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);
                }
                else
                {
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, System.Drawing.Color.Red);
                }
                e.ExceptionHandled = true;
                e.KeepInEditMode = true;
                return;
            }
            FormView1.Visible = false;
            GridView1.Visible = true;
            Enlazar_datos();
            SearchTable.Visible = true;
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                
            }
            else
            {
                Master.SetStatus("Registro modificado", System.Drawing.Color.SteelBlue);
            }
           
        }
        
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
        }
        
        #endregion
        #region Filtrar datos
        /// <summary>
        /// Clears the status and requeries GridView1; the fallback message uses the inner exception
        /// only when its message is non-empty.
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
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
                }
            }
        }

        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }
        #endregion
        #region Eventos del objectdatasource
        
        /// <summary>
        /// Copies the delete method's int return into AffectedRows for GridView1_RowDeleted; a null
        /// return keeps the default, reported as not deleted, and a non-int return throws on the
        /// cast.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Same conversion for updates, giving FormView1_ItemUpdated the count it checks.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Same conversion for inserts, giving FormView1_ItemInserted the count it checks.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        #endregion


    }
}

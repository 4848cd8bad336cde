/*
 * Maintenance page for Rubrica records, with the same grid and form layout as the client page,
 * open to session users with the Gasto flag. It also guards deletes, inserts and updates against
 * resubmission. Genericas.StampRefreshDetection runs after every render, and the Deleting,
 * Inserting and Updating handlers cancel the operation when Genericas.IsPageRefresh returns true.
 * Unhandled page errors go to Genericas.ErrorInesperado. Data source handlers turn int return
 * values into AffectedRows, and the post-operation handlers compare that with 1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GALVATIX.BL;
using System.Drawing;
using GALVATIX.DL;

namespace GALVATIX.Web.Gestion
{
    public partial class GestionRubricas : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Usuario"] == null || !((GALVATIX.DL.Usuario)Session["Usuario"]).Gasto)
                Response.Redirect("~\\no_autorizado.aspx");
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
            // Set on every request, including postbacks, so pressing Enter in the form triggers
            // btnFilter. UniqueID is used because the button sits inside the master page's naming
            // container.
            this.Page.Master.Page.Form.DefaultButton = btnFilter.UniqueID;
        }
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
            GALVATIX.BL.Genericas.ErrorInesperado();
        }
        
        /// <summary>
        /// Runs after pre-render on every request, so each rendered page is stamped before
        /// IsPageRefresh is checked on its next postback.
        /// </summary>
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            GALVATIX.BL.Genericas.StampRefreshDetection();
        }
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
        }
        /// <summary>
        /// A delete detected as a refresh is cancelled, reported in green, and the grid is rebound,
        /// so it never reaches the data source.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
             
            if (GALVATIX.BL.Genericas.IsPageRefresh())
            {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                Enlazar_datos();
            }
        }
        /// <summary>
        /// The inner exception's message is preferred on failure. Otherwise the grid is rebound,
        /// and only AffectedRows equal to 1 counts as deleted.
        /// </summary>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                if(e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                return;
            }
            Enlazar_datos();
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", Color.Red);
                return;
            }
            Master.SetStatus("Registro borrado", Color.SteelBlue);
        }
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
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Column 0 must hold the delete ImageButton as its first control.
                Rubrica item = e.Row.DataItem as Rubrica ;
                // Add Javascript Confirm box
                ImageButton imgDelete = (ImageButton)e.Row.Cells[0].Controls[0];
                // Descripcion is JavaScript-encoded first and its single quotes replaced
                // afterwards. Returning false cancels the delete postback when the user declines.
                imgDelete.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode (item.RubricaGastoID.ToString()) + "-" 
                    + System.Web.HttpUtility.JavaScriptStringEncode(item.Descripcion).Replace("'", "\"")  +  ".\\n\\n ¿Esta seguro?'))return false");
                
            }
        }
        /// <summary>
        /// Only Cancel is handled. It returns from the form to the grid and rebinds it.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
        {
            switch(e.CommandName)
            {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    Enlazar_datos();
                    break;

            }
        }
        /// <summary>
        /// When a refresh is detected, the insert is cancelled and the page drops back to the list.
        /// BodyTable is also forced visible, which the normal success path does not do.
        /// </summary>
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
            if (GALVATIX.BL.Genericas.IsPageRefresh())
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
        /// A failed insert stays in insert mode with the user's input. A successful one restores
        /// and rebinds the grid, and any count other than 1 is reported as not added.
        /// </summary>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            if (e.Exception != null)
            {
                if(e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, Color.Red);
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
                Master.SetStatus("Atención. Registro no añadido.", Color.Red);
                return;
            }
            Master.SetStatus("Registro añadido correctamente", Color.SteelBlue);
        }
        /// <summary>
        /// Same refresh guard as inserting: a resubmitted update is cancelled before the data
        /// source runs, and the list view is restored.
        /// </summary>
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
            
            if (GALVATIX.BL.Genericas.IsPageRefresh())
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
        /// KeepInEditMode keeps edits after a failure. A count of 0 on success means no change or a
        /// row removed by someone else.
        /// </summary>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if(e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, Color.Red);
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
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", Color.Red);
                return;
            }
            Master.SetStatus("Registro modificado", Color.SteelBlue);
        }
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Filtering clears the status and rebinds the grid.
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
        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// These three handlers copy the data method's int return value into AffectedRows. A null
        /// return leaves it as the data source set it.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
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
    }
}

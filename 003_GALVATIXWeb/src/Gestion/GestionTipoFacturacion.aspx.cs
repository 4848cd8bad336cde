/*
 * Manages billing types on a page where a searchable grid lists and deletes records and a form
 * shown in its place inserts new ones or edits the selected one. Before any delete, insert or
 * update, Genericas.IsPageRefresh is checked, and a repeated submission is cancelled and the list
 * restored. Page_PreRenderComplete calls StampRefreshDetection on every request as the other half
 * of that check, and Page_Error passes unexpected errors to Genericas.ErrorInesperado. Data-source
 * handlers turn the data layer's return value into an affected-row count that the result messages
 * test against one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using AjaxControlToolkit;

namespace GALVATIX.Web.Gestion {
    public partial class GestionTipoFacturacion : System.Web.UI.Page {

        #region Load/PreRender/Error

        protected void Page_Load(object sender, EventArgs e) {
            #region Permisos
            GALVATIX.DL.Usuario usuario = (GALVATIX.DL.Usuario)Session["Usuario"];
            // Billing types are guarded by the Presupuesto permission; the check runs on every
            // request, postbacks included, and a missing session user is redirected too.
            if (usuario == null || !usuario.Presupuesto) {
                Response.Redirect("~\\no_autorizado.aspx");
            }
            #endregion
            if (!Page.IsPostBack) {

                txtFilter.Focus();
                Enlazar_datos();
            }
            //asociando el botón por defecto
            this.Page.Master.Page.Form.DefaultButton = this.btnFilter.UniqueID;
        }
        private void Enlazar_datos() {
            try {
                GridView1.DataBind();
            } catch (Exception ex) {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e) {
            GALVATIX.BL.Genericas.ErrorInesperado();
        }

        protected void Page_PreRenderComplete(object sender, System.EventArgs e) {
            // Stamps each request for refresh detection; the delete, insert and update handlers
            // test it through IsPageRefresh.
            GALVATIX.BL.Genericas.StampRefreshDetection();
        }
        #endregion

        #region FormViewSolapado
        protected void btnAñadirRegistro_Click(object sender, EventArgs e) {
            Master.CleanStatus();
            this.FormView1.Visible = true;
            this.FormView1.ChangeMode(FormViewMode.Insert);
            this.GridView1.Visible = false;
            this.SearchTable.Visible = false;
        }

        #region GridView
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e) {
            // A delete that comes from a browser refresh or after the session expired is cancelled
            // and the grid rebound; the status is green because no error occurred.
            if (GALVATIX.BL.Genericas.IsPageRefresh()) {
                Master.SetStatus("Efectuado refresco de página o sesión caducada", Color.Green);
                e.Cancel = true;
                Enlazar_datos();
            }
        }
        /// <summary>
        /// A failure shows the inner exception's message when there is one and is marked handled;
        /// otherwise the grid is rebound and any count other than one is reported as not deleted.
        /// </summary>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e) {
            if (e.Exception != null) {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                return;
            }
            Enlazar_datos();
            if (e.AffectedRows != 1)
                Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", Color.Red);
            else
                Master.SetStatus("Registro borrado", Color.SteelBlue);
        }
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                Master.CleanStatus();
                this.FormView1.Visible = true;
                this.FormView1.ChangeMode(FormViewMode.Edit);
                this.GridView1.Visible = false;
                this.SearchTable.Visible = false;

            } catch (Exception ex) {
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + ex.Message, Color.Red);
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {

                GALVATIX.DL.TipoFacturacion tipoFacturacion = e.Row.DataItem as GALVATIX.DL.TipoFacturacion;
                // Cells[0] must hold the delete ImageButton; its confirm returns false on Cancel,
                // so no postback is sent.
                ImageButton oImgBtn = (ImageButton)e.Row.Cells[0].Controls[0];
                // The description is JavaScript-encoded first and the quotes replaced afterwards:
                // the encoder turns ' into \', which Replace makes \", so ID 3 with description
                // Pago 'B' shows 3-Pago "B".
                oImgBtn.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " 
                    + Server.HtmlEncode(tipoFacturacion.TipoFacturacionID.ToString()) 
                    + "-" + System.Web.HttpUtility.JavaScriptStringEncode(tipoFacturacion.Descripcion).Replace("'","\"") 
                    + ".\\n\\n ¿Esta seguro?'))return false");
            }
        }
        #endregion

        #region FormView
        /// <summary>
        /// Cancel is the only command handled; it returns the form to read-only, hides it and
        /// restores the rebound list.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e) {
            switch (e.CommandName) {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", Color.SteelBlue);
                    this.FormView1.ChangeMode(FormViewMode.ReadOnly);
                    this.FormView1.Visible = false;
                    this.GridView1.Visible = true;
                    this.SearchTable.Visible = true;
                    Enlazar_datos();
                    break;
            }
        }

        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e) {
            // A refreshed or stale insert is cancelled, and the page goes back to the list view
            // with BodyTable visible instead of leaving the form open.
            if (GALVATIX.BL.Genericas.IsPageRefresh()) {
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
        /// Errors keep the form in Insert mode with the entered values; on success the form is
        /// hidden, the list is restored, and the status tells whether exactly one row was added.
        /// </summary>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e) {
            if (e.Exception != null) {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                e.KeepInInsertMode = true;
                return;
            }

            this.FormView1.Visible = false;
            this.GridView1.Visible = true;
            Enlazar_datos();
            this.SearchTable.Visible = true;

            if (e.AffectedRows != 1)
                Master.SetStatus("Atención. Registro no añadido.", Color.Red);
            else
                Master.SetStatus("Registro añadido correctamente", Color.SteelBlue);
        }

        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e) {
            // Same refresh guard as for inserts, so a repeated update submission is dropped and
            // the list is shown.
            if (GALVATIX.BL.Genericas.IsPageRefresh()) {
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
        /// Errors keep Edit mode and the user's changes; zero rows can mean no change or a record
        /// removed by another user.
        /// </summary>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e) {
            if (e.Exception != null) {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                e.KeepInEditMode = true;
                return;
            }

            this.FormView1.Visible = false;
            this.GridView1.Visible = true;
            Enlazar_datos();
            this.SearchTable.Visible = true;

            if (e.AffectedRows != 1)
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", Color.Red);
            else
                Master.SetStatus("Registro modificado", Color.SteelBlue);
        }
        protected void FormView1_DataBound(object sender, EventArgs e) {

        }
        #endregion


        #endregion

        /// <summary>
        /// Clears the status and rebinds; the catch prefers a non-empty inner exception message.
        /// </summary>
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

        protected void GridView1_PreRender(object sender, EventArgs e) {

        }
        /// <summary>
        /// Copies the returned count into AffectedRows for the delete check; it must be a boxed
        /// int, and null leaves the count unchanged.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        /// <summary>
        /// Same copy of the returned count for updates.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        /// <summary>
        /// Same copy of the returned count for inserts.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e) {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
    }
}

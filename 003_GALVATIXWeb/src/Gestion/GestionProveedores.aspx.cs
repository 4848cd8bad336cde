/*
 * Manages suppliers on one page that swaps between a searchable grid and a form. The grid lists
 * and deletes records, and the form takes the place of the grid and search bar to insert a new
 * record or edit the selected one. Each data operation reports its outcome on the master page's
 * status line, preferring the inner exception's message and testing an affected-row count that the
 * data-source handlers copy from the data layer's return value. Leaving the form by cancel or a
 * successful save hides it, restores the grid and search table and rebinds the grid. Server
 * validators check IBAN, NIF and that the postal code agrees with the chosen municipality's
 * province.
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
    public partial class GestionProveedores : System.Web.UI.Page {
        #region Load/PreRender/Error

        protected void Page_Load(object sender, EventArgs e) {
            #region Permisos
            // A missing or expired session makes usuario null, and it is sent away too.
            GALVATIX.DL.Usuario usuario = (GALVATIX.DL.Usuario)Session["Usuario"];
            // Users without the Gasto permission are sent away; the check runs on every
            // request, postbacks included.
            if (usuario == null || !usuario.Gasto) {
                Response.Redirect("~\\no_autorizado.aspx");
            }
            #endregion
            // Binding only on the first request lets postbacks rebuild the grid from view state,
            // so the row commands and selection they carry are not lost to a fresh bind; later
            // rebinds go through Enlazar_datos.
            if (!Page.IsPostBack) {

                txtFilter.Focus();
                Enlazar_datos();
            }
        }
        /// <summary>
        /// Rebinds the grid and turns a binding failure into a red status message instead of an
        /// error page; every path that returns to the list ends by calling it.
        /// </summary>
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

        #region FormViewSolapado
        /// <summary>
        /// Opens an empty form for a new supplier and hides the grid and search table so only the
        /// form shows; FormView1_DataBound then ticks the active box.
        /// </summary>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e) {
            Master.CleanStatus();
            this.FormView1.Visible = true;
            this.FormView1.ChangeMode(FormViewMode.Insert);
            this.GridView1.Visible = false;
            this.SearchTable.Visible = false;
        }

        #region GridView
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e) {
        }
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e) {
            // The inner exception is preferred because the data source wraps errors thrown by the
            // method it invokes; ExceptionHandled keeps the error from reaching the page, and the
            // early return skips the rebind.
            if (e.Exception != null) {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                return;
            }
            Enlazar_datos();
            // Any count other than exactly one, such as 0 when another user removed the row first,
            // is reported as not deleted.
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

                GALVATIX.DL.Proveedor proveedor = e.Row.DataItem as GALVATIX.DL.Proveedor;
                // Cells[0] must hold the delete ImageButton as its first control; its client
                // onclick asks for confirmation, and returning false on Cancel stops the postback
                // so nothing is deleted.
                ImageButton oImgBtn = (ImageButton)e.Row.Cells[0].Controls[0];
                // Single quotes in the name become double quotes before JavaScript-encoding, so
                // the single-quoted confirm text stays intact: for ID 7 and name Taller 'Sur' the
                // dialog shows 7-Taller "Sur" and then the question.
                oImgBtn.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de "
                    + Server.HtmlEncode(proveedor.ProveedorID.ToString())
                    + "-" + System.Web.HttpUtility.JavaScriptStringEncode(proveedor.Denominacion.Replace("'", "\""))
                    + ".\\n\\n ¿Esta seguro?'))return false");
                // The fifth column shows the Activo flag as Si in green or No in red instead of
                // the raw boolean.
                TableCell cell = e.Row.Cells[4]; cell.Text = proveedor.Activo ? "Si" : "No"; cell.ForeColor = proveedor.Activo ? Color.Green : Color.Red;
            }
        }
        #endregion

        #region FormView
        /// <summary>
        /// Only Cancel is handled: the form goes back to read-only and is hidden, and the list
        /// returns and is rebound.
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
        }
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e) {
            // On failure the form stays in Insert mode with the typed values so the user can
            // correct them and retry.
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

            // A count other than one is shown as a red warning even though no exception occurred.
            if (e.AffectedRows != 1)
                Master.SetStatus("Atención. Registro no añadido.", Color.Red);
            else
                Master.SetStatus("Registro añadido correctamente", Color.SteelBlue);
        }

        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e) {
        }
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e) {
            if (e.Exception != null) {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, Color.Red);
                e.ExceptionHandled = true;
                // Keeping Edit mode preserves the user's changes after a failed update.
                e.KeepInEditMode = true;
                return;
            }

            this.FormView1.Visible = false;
            this.GridView1.Visible = true;
            Enlazar_datos();
            this.SearchTable.Visible = true;

            // Zero rows can mean that nothing changed or that the record is gone, which is why the
            // message names both.
            if (e.AffectedRows != 1)
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", Color.Red);
            else
                Master.SetStatus("Registro modificado", Color.SteelBlue);
        }
        /// <summary>
        /// New suppliers start as active: in Insert mode the template's ActivoCheckBox is ticked
        /// each time the form binds.
        /// </summary>
        protected void FormView1_DataBound(object sender, EventArgs e) {
            if (this.FormView1.CurrentMode == FormViewMode.Insert)
                ((CheckBox)FormView1.FindControl("ActivoCheckBox")).Checked = true;
        }
        #endregion
        #endregion

        /// <summary>
        /// Clears the status and rebinds; Enlazar_datos already reports its own binding errors, and
        /// this catch prefers a non-empty inner message.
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
        /// Copies the data-layer method's return value into AffectedRows so the row-count checks
        /// above can compare it with one; the value must be a boxed int or the cast throws, and a
        /// null return leaves the count as the data source set it.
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

        /// <summary>
        /// The text box is found in the form's current row through the validator's
        /// ControlToValidate; on failure the reason returned by CompruebaIBAN is added to the error
        /// message.
        /// </summary>
        protected void CustomValidator_IBANTextBox_ServerValidate(object source, ServerValidateEventArgs args) {
            TextBox tbx = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);
            string mensaje = string.Empty;
            if (!GALVATIX.BL.Cuenta.CompruebaIBAN(tbx.Text, out mensaje)) {
                ((CustomValidator)source).ErrorMessage = "- IBAN incorrecto. Razón: " + mensaje;
                args.IsValid = false;
            } else {
                args.IsValid = true;
            }
        }
        protected void CustomValidator_Codigo_postalTextBox_ServerValidate(object source, ServerValidateEventArgs args) {
            // The check spans two controls: the municipality chosen in ddlCodigo_INE is loaded by
            // its value and compared with the postal code, so with ProvinciaID 41 the code 41004
            // passes and 28004 fails.
            DropDownList ddl = (DropDownList)FormView1.Row.FindControl("ddlCodigo_INE");
            TextBox tbx = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);
            GALVATIX.DL.Municipio municipio = new GALVATIX.DL.MunicipioRepository().ObtenerPorID(ddl.SelectedValue);
            // The postal code's first two characters must equal the selected municipality's
            // ProvinciaID; a code shorter than two characters fails validation.
            if (tbx.Text.Length < 2 || municipio.ProvinciaID != tbx.Text.Substring(0, 2)) {
                args.IsValid = false;
            } else {
                args.IsValid = true;
            }
        }
        /// <summary>
        /// The NIF is upper-cased before VatNumber sees it, so lower-case letters are accepted;
        /// IsValid starts true and is cleared only when VatNumber rejects the value, whose
        /// ValidationReason is shown.
        /// </summary>
        protected void CustomValidator_NIFTextBox_ServerValidate(object source, ServerValidateEventArgs args) {
            TextBox tbx = (TextBox)FormView1.Row.FindControl(((CustomValidator)source).ControlToValidate);
            GALVATIX.BL.VatNumber idvatnumber = new GALVATIX.BL.VatNumber();
            idvatnumber.IDVatNumber = tbx.Text.ToUpper();
            args.IsValid = true;
            if (!idvatnumber.IsValid) {
                ((CustomValidator)source).ErrorMessage = "Nif es erroneo. La razón es " + idvatnumber.ValidationReason;
                args.IsValid = false;
            }
        }
    }
}

/*
 * Product records are managed here through a grid and a FormView, gated by the same Presupuesto
 * flag as the quotes page. The searchable grid lists products, deletes from a row after a confirm
 * prompt, and opens the FormView for editing or for adding a new product. Showing the FormView
 * hides the grid and SearchTable; cancelling or any successful insert, update or delete restores
 * them and rebinds. Data-source status handlers copy each data method's int return into
 * AffectedRows for the success checks. Two server validators guard a type and billing combination
 * and the use of an inactive supplier.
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
namespace GALVATIX.Web.Gestion
{
    public partial class GestionProductos : System.Web.UI.Page
    {
        #region EventoPageLoad

        protected void Page_Load(object sender, EventArgs e)
        {
            // Access uses the Presupuesto flag, the same permission as the quotes page, and is
            // checked on every request.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Presupuesto)
            {
                // The return stops Page_Load so a rejected request binds nothing.
                Response.Redirect("~\\no_autorizado.aspx");
                return;
            }
            // The grid is bound only on the first request; postbacks keep its rows in view state
            // and handlers rebind after changes.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        #endregion

        #region Métodos Auxiliares( Enlazar Datos)
        /// <summary>
        /// Single rebind point for load, filter, cancel and each successful change. A binding error
        /// is shown as red status text instead of being thrown.
        /// </summary>
        private void Enlazar_datos()
        {
            try
            {
                GridView1.DataBind();
            }
            catch (Exception err)
            { Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + err.Message, System.Drawing.Color.Red); }

        }
        #endregion

        #region Eventos generales de página

        public void Page_Error(object sender, EventArgs e)
        {
        }
        #endregion

        #region EventosPreRender

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
         
        }

        #endregion

        #region EventosGridView


        /// <summary>
        /// Shows a blank FormView in Insert mode and hides grid and search; FormView1_DataBound
        /// then ticks the active box.
        /// </summary>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            Master.CleanStatus();
            FormView1.Visible = true;
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
        }

       
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            // The inner exception's message is used when present. ExceptionHandled keeps the page
            // rendering with that message instead of failing.
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, System.Drawing.Color.Red);

                e.ExceptionHandled = true;
                return;
            }
            else
            {
                // Rebinds, then reports using the count from odsGeneral_Deleted; any count but 1
                // is shown as not deleted.
                Enlazar_datos();
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro borrado",System.Drawing.Color.SteelBlue);
            }
        }


        /// <summary>
        /// Switches to Edit mode in the FormView and hides the grid and search table until Cancel
        /// or a successful update.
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
            catch (Exception err)
            { Master.SetStatus("No se ha podido modificar el registro. Razón :" + err.Message, System.Drawing.Color.Red); }

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows carry a Producto item; other row types are left as they are.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Every product row's first control in the first cell gets a confirm prompt with
                // the ID and name. Quotes in the name become double quotes and the text is
                // JavaScript-encoded so it fits the single-quoted confirm string; answering no
                // cancels the click.
                DL.Producto producto = e.Row.DataItem as DL.Producto;
                ((ImageButton)e.Row.Cells[0].Controls[0]).Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(producto.ProductoID.ToString()) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(producto.Nombre.Replace("'","\"")) + ".\\n\\n ¿Esta seguro?'))return false");
                TableCell celda;
                // Cell 6 shows Activo as Si in green or No in red; the index must match the grid's
                // column order.
                celda = e.Row.Cells[6];
                celda.Text = (producto.Activo ? "Si" : "No");
                celda.ForeColor = (producto.Activo ? System.Drawing.Color.Green : System.Drawing.Color.Red);
            }
        }    
        
        
        #endregion

        #region EventosFormView

        /// <summary>
        /// Only Cancel is handled: the form goes to ReadOnly and is hidden, the grid and search
        /// return, and the grid is rebound.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
        {

            switch (e.CommandName)
            {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada",System.Drawing.Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    Enlazar_datos();
                    break;

            }
        }

        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        { }

        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            // Shows the inner exception's message when there is one, marks the error handled and
            // keeps Insert mode with the user's entries.
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);                
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, System.Drawing.Color.Red);
                e.ExceptionHandled = true;
                e.KeepInInsertMode = true;
                return;

            }
            else
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;
                // The count comes from odsDetalle_Inserted; any value but 1 gives a red "not
                // added" warning.
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no añadido.", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro añadido correctamente", System.Drawing.Color.SteelBlue);
               
            }
        }

        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
        }

        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            // On failure the form stays in Edit mode with the entered values and the error is
            // marked handled so it does not propagate.
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);                
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, System.Drawing.Color.Red);
                e.ExceptionHandled = true;
                e.KeepInEditMode = true;
                return;              
            }
            else 
            {
                FormView1.Visible = false;
                GridView1.Visible = true;
                Enlazar_datos();
                SearchTable.Visible = true;
                // The count comes from odsDetalle_Updated; any value other than 1 is reported as
                // an unsaved change.
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro modificado",System.Drawing.Color.SteelBlue);
            }
        }      
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
            // New products start with the active box ticked.
            if (FormView1.CurrentMode == FormViewMode.Insert)
            {
                ((CheckBox)FormView1.FindControl("ActivoCheckBox")).Checked = true;
            }
        }
    

        #endregion


        /// <summary>
        /// Clears the status and rebinds the grid. The inner exception's message is preferred when
        /// it exists and is not empty.
        /// </summary>
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }

            catch (Exception err)
            {
                if (err.InnerException != null && err.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + err.InnerException.Message, System.Drawing.Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + err.Message, System.Drawing.Color.Red);
            }
        }

        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the delete method's int return into AffectedRows for GridView1_RowDeleted; a null
        /// return leaves the count as the data source set it.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Exposes the update method's int return as AffectedRows for FormView1_ItemUpdated.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Exposes the insert method's int return as AffectedRows for FormView1_ItemInserted.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Rejects one type and billing combination and accepts everything else.
        /// </summary>
        protected void CustomValidator_ddlFacturacionID_ServerValidate(object source, ServerValidateEventArgs args)
        {
            DropDownList ddlFacturacion = (DropDownList)FormView1.Row.FindControl("ddlFacturacionID");
            DropDownList ddlTipoProducto = (DropDownList)FormView1.Row.FindControl("ddlTipoProductoID");

            args.IsValid = true;
            // Fails only when the type list has value "1" and the billing list has "5" or "6". For
            // example, type "1" with billing "5" is rejected, while type "1" with billing "4"
            // passes.
            if (ddlTipoProducto.SelectedValue == "1")
            {
                if (ddlFacturacion.SelectedValue == "5" || ddlFacturacion.SelectedValue == "6")
                {
                    ((CustomValidator)source).ErrorMessage = "Los materiales no se pueden facturar por tiempo";
                    args.IsValid = false;
                }
            }
        }

        /// <summary>
        /// Validation passes by default; only an inactive supplier with the box unticked fails it.
        /// </summary>
        protected void CustomValidator_ddlProveedorID_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = true;
            string proveedorID = ((DropDownList)FormView1.FindControl("ddlProveedorID")).SelectedValue;
            bool verificacion = ((CheckBox)FormView1.FindControl("VerificacionCheckBox")).Checked;
            // A ticked verification box skips the check. An inactive supplier is rejected, and only
            // then is the verification row revealed.
            if (proveedorID == "" || verificacion) return;

            // The supplier is loaded only when a supplier is selected and the box is unticked. On
            // the next submit with the box ticked, the early return skips this lookup and
            // validation passes.
            DL.Proveedor proveedor = new DL.ProveedorRepository().ObtenerPorID(Convert.ToInt32(proveedorID));
            if (!proveedor.Activo)
            {
                
                ((HtmlTableRow)FormView1.Row.FindControl("trVerificacion")).Visible = true;
                args.IsValid = false;
                ((CustomValidator)source).ErrorMessage = "El proveedor solicitado no está activo. Verifique que desea utilizarlo y marque, en su caso, la casilla de verificación en la linea debajo del proveedor para forzar su uso";
            }
        }
        
        #region Properties

        /// <summary>
        /// Typed access to the master page, whose SetStatus and CleanStatus the handlers call.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
        #endregion

    }
}

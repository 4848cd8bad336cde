/*
 * Quote records (Presupuesto) are managed here for users whose session Usuario has the Presupuesto
 * flag. A searchable grid lists the quotes, and a row can be deleted from the grid, edited in a
 * FormView, or created through the same FormView in Insert mode. Showing the FormView hides the
 * grid and SearchTable; cancelling or any successful insert, update or delete shows them again and
 * rebinds. Three data-source status handlers turn each data method's int return into AffectedRows,
 * which the Inserted, Updated and Deleted handlers compare with 1 to report success. A custom
 * validator blocks an inactive client unless the user ticks a verification box.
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
    public partial class GestionPresupuestos : System.Web.UI.Page
    {
        #region EventoPageLoad

        protected void Page_Load(object sender, EventArgs e)
        {
            // Permission is checked on every request, using the Presupuesto flag. A missing
            // session user is sent away as well.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Presupuesto)
            {
                // The return ends Page_Load for a rejected request before any control is focused
                // or bound.
                Response.Redirect("~\\no_autorizado.aspx");
                return;
            }
            // Binding happens only on the first request; later requests rely on view state, and
            // the handlers rebind after changes.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        #endregion

        #region Métodos Auxiliares( Enlazar Datos)
        /// <summary>
        /// Shared rebind used by load, filter, cancel and each successful data change. Binding
        /// errors turn into a red status message instead of an exception, so the page still
        /// renders.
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
        /// Opens an empty FormView in Insert mode and hides grid and search; FormView1_DataBound
        /// then fills in the default dates.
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
            // A failed delete shows the inner exception's message when there is one. Setting
            // ExceptionHandled keeps the page rendering with that message.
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
                // Rebinds before reporting. AffectedRows comes from odsGeneral_Deleted, so any
                // count but 1, such as 0 when the row was already gone, is reported as not
                // deleted.
                Enlazar_datos();
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro borrado",System.Drawing.Color.SteelBlue);
            }
        }


        /// <summary>
        /// Switches to the editor: the FormView enters Edit mode while the grid and search table
        /// are hidden until Cancel or a successful update.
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
            // Only data rows carry a Presupuesto item; header, footer and pager rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DL.Presupuesto presupuesto = e.Row.DataItem as DL.Presupuesto;
                TableCell celda;
                // An accepted quote has the first and third controls of the first cell hidden, so
                // that row shows neither button. For other quotes the first control gets a confirm
                // prompt with the ID and description. Single quotes in the description become
                // double quotes and the text is JavaScript-encoded so it stays inside the
                // single-quoted confirm string; answering no returns false and cancels the click.
                if (presupuesto.Aceptado)
                {
                    ((ImageButton)e.Row.Cells[0].Controls[0]).Visible = false;
                    ((ImageButton)e.Row.Cells[0].Controls[2]).Visible = false;
                }
                else
                {
                    ((ImageButton)e.Row.Cells[0].Controls[0]).Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(presupuesto.PresupuestoID.ToString()) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(presupuesto.Descripcion.Replace("'","\"")) + ".\\n\\n ¿Esta seguro?'))return false");
                }
                // Cells 5 and 6 show the accepted and invoiced flags as Si or No, green for true
                // and red for false. These indexes must match the grid's column order.
                celda = e.Row.Cells[5];
                celda.Text = (presupuesto.Aceptado ? "Si" : "No");
                celda.ForeColor = (presupuesto.Aceptado ? System.Drawing.Color.Green : System.Drawing.Color.Red);
                celda = e.Row.Cells[6];
                celda.Text = (presupuesto.Facturado ? "Si" : "No");
                celda.ForeColor = (presupuesto.Facturado ? System.Drawing.Color.Green : System.Drawing.Color.Red);
            }
        }    
        
        
        #endregion

        #region EventosFormView

        /// <summary>
        /// Handles only Cancel. It returns the form to ReadOnly, hides it, restores grid and
        /// search, and rebinds; other commands are left to the FormView.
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
            // Shows the inner exception's message when there is one, otherwise the outer one.
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);                
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, System.Drawing.Color.Red);
                // Handling the exception stops it propagating, and KeepInInsertMode keeps the
                // entered values on screen for correction.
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
                // AffectedRows comes from odsDetalle_Inserted. Anything but 1 is shown as a red
                // "not added" warning even though no exception occurred.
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
            if (e.Exception != null)
            {
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, System.Drawing.Color.Red);                
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, System.Drawing.Color.Red);
                // The error is marked handled and the form stays in Edit mode with the user's
                // values so the update can be retried.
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
                // AffectedRows is set by odsDetalle_Updated. A value other than 1, such as 0 when
                // the row no longer matches, is reported as an unsaved change.
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro modificado",System.Drawing.Color.SteelBlue);
            }
        }      
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
            // In Insert mode the creation date defaults to today and the valid-until date to 15
            // days after today, both in the server's short date format.
            if (FormView1.CurrentMode == FormViewMode.Insert)
            {
                ((TextBox)FormView1.FindControl("FechaCreacionTextBox")).Text = DateTime.Now.ToShortDateString();
                ((TextBox)FormView1.FindControl("ValidoHastaTextBox")).Text = DateTime.Now.AddDays(15).ToShortDateString();
            }
        }
    

        #endregion


        /// <summary>
        /// Clears any earlier status and rebinds the grid. The inner exception's message is
        /// preferred when it exists and is not empty.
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
        
        #region Properties

        /// <summary>
        /// Typed access to the master page, whose SetStatus and CleanStatus every handler uses.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
        #endregion

        /// <summary>
        /// Copies the delete method's int return into AffectedRows for GridView1_RowDeleted to
        /// compare with 1. A null return leaves the count as the data source set it.
        /// </summary>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        /// <summary>
        /// Passes the update method's int return on as AffectedRows, which FormView1_ItemUpdated
        /// reads.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        /// <summary>
        /// Passes the insert method's int return on as AffectedRows, which FormView1_ItemInserted
        /// reads.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Validation passes by default; it fails only when a real client is selected, the
        /// verification box is unticked and the client is inactive.
        /// </summary>
        protected void CustomValidator_ddlClienteID_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = true;
            string clienteID = ((DropDownList)FormView1.FindControl("ddlClienteID")).SelectedValue;
            bool verificacion = ((CheckBox)FormView1.FindControl("VerificacionCheckBox")).Checked;
            // With no client selected, or with the verification box ticked, validation succeeds
            // without loading the client.
            if (clienteID == "" || verificacion) return;

            DL.Cliente cliente = new DL.ClienteRepository().ObtenerPorID(Convert.ToInt32(clienteID));
            // An inactive client reveals the trVerificacion row and fails validation. For example,
            // if an inactive client is picked, the first submit is rejected and the row appears;
            // once the box is ticked, the next submit passes at the early return.
            if (!cliente.Activo)
            {
                
                ((HtmlTableRow)FormView1.Row.FindControl("trVerificacion")).Visible = true;
                args.IsValid = false;
                ((CustomValidator)source).ErrorMessage = "El cliente solicitado no está activo. Verifique que desea utilizarlo y marque, en su caso, la casilla de verificación en la linea debajo del cliente para forzar su uso";
            }
        }
    }
}

/*
 * Invoice payment records are handled as a grid-and-form page. A user whose session Usuario has
 * the Factura flag gets a searchable grid, picks a row to edit it in a FormView, and goes back to
 * the grid after saving or cancelling. The grid, SearchTable and FormView swap visibility so that
 * one view shows at a time, and each return to the grid rebinds it. Status text goes through the
 * master page. odsDetalle_Updated turns the update method's return value into AffectedRows so that
 * ItemUpdated can tell a saved row from one that was not written.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GALVATIX.BL;
namespace GALVATIX.Web.Gestion
{
    public partial class GestionPagoFacturas : System.Web.UI.Page
    {
        #region EventoPageLoad

        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is checked on every request, postbacks included; a session with no "Usuario"
            // is sent away as well.
            if (Session["Usuario"] == null || !((DL.Usuario)Session["Usuario"]).Factura)
            {
                // The return stops Page_Load here, so nothing is focused or bound for a rejected
                // request.
                Response.Redirect("~\\no_autorizado.aspx");
                return;
            }
            // Only the first request binds the grid; on postbacks it rebuilds from view state, and
            // the handlers rebind when data may have changed.
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        #endregion

        #region Métodos Auxiliares( Enlazar Datos)
        /// <summary>
        /// Load, filter, cancel and a successful update all rebind through this method. A binding
        /// error becomes a red status message instead of propagating, so a failing data source
        /// still leaves the page rendered.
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
        /// Selecting a row switches from the list to the editor: the FormView is shown in Edit
        /// mode, and the grid and search table stay hidden until Cancel or a successful update
        /// restores them.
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
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }

            catch (Exception err)
            {
                // Uses the inner exception's message when it exists and is not empty, and
                // otherwise the outer message.
                if (err.InnerException != null && err.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + err.InnerException.Message, System.Drawing.Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + err.Message, System.Drawing.Color.Red);
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
         
            
        }    
        
        
        #endregion

        #region EventosFormView

        /// <summary>
        /// Handles only the Cancel command. It drops the form to ReadOnly, hides it, restores grid
        /// and search, and rebinds so the grid shows current data. Any other command passes through
        /// unchanged.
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
                // Marking the exception handled keeps it from propagating. KeepInEditMode leaves
                // the form open with the user's entries so they can correct them and resubmit.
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
                // AffectedRows is filled by odsDetalle_Updated. Any value but 1 is reported as not
                // saved; for example, 0 means no row matched the update.
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
                else
                    Master.SetStatus("Registro modificado",System.Drawing.Color.SteelBlue);
            }
        }      
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
            // In Insert mode the reception date defaults to today's short date and the amount to
            // "0".
            if (FormView1.CurrentMode == FormViewMode.Insert)
            {
                ((TextBox)FormView1.FindControl("FechaRecepcionTextBox")).Text = DateTime.Now.ToShortDateString();
                ((TextBox)FormView1.FindControl("ImporteTextBox")).Text ="0";
            }
        }
    

        #endregion        
        #region Properties

        /// <summary>
        /// Gives the handlers typed access to the master page's SetStatus and CleanStatus.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
        /// <summary>
        /// Copies the update method's int return into AffectedRows, which FormView1_ItemUpdated
        /// compares with 1. A null return leaves AffectedRows as the data source set it.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        
        #endregion

    }
}

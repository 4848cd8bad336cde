/*
 * Manages the LineaPresupuesto rows of one Presupuesto record on a single page, moving through
 * three stages: a searchable list in GridView1, then the chosen record in GridViewUnico with its
 * lines in GridView2, and FormView1 to add or edit one line. Stages change only by toggling
 * Visible. While hidden, GridView1 retains its selected data key, and inserts use it as the parent
 * key. Each write passes through a data source status handler that turns the int result into
 * AffectedRows, then through a FormView or GridView completion handler that reports it and rebinds
 * the grids.
 */
using GALVATIX.BL;
using GALVATIX.DL;
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GALVATIX.Web.Gestion
{
    public partial class GestionLineasPresupuesto : Page
    {
        /// <summary>
        /// Typed view of the master page that exposes SetStatus and CleanStatus; an explicit cast,
        /// so a different master type throws here.
        /// </summary>
        public MasterPage Master
        {
            get { return (MasterPage)base.Master; }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission is checked on every request; the first bind runs only on the first
            // request, and postbacks rely on view state.
            // Only users whose Presupuesto flag is set may use this page; everyone else is
            // sent to the not-authorised page.
            if (Session["Usuario"] == null || ((Usuario)Session["Usuario"]).Presupuesto == false)
            {
                // A one-argument Redirect ends the response, so nothing below runs for a refused
                // user.
                Response.Redirect("~\\no_autorizado.aspx");
            }
            if (!IsPostBack)
            {
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        /// <summary>
        /// Binds GridView1 and turns any exception into a red status message instead of letting it
        /// propagate.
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
        }
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
        }
        #endregion
        #region RejillaLineas
        
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }
        /// <summary>
        /// Handles the end of a line delete: exceptions are shown and marked handled so no error
        /// page appears; otherwise exactly 1 affected row, as filled in by the data source's
        /// Deleted handler, is success.
        /// </summary>
        protected void GridView2_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            if (e.Exception != null)
            {
                // The method run by ObjectDataSource is invoked by reflection, so its own
                // exception sits in InnerException when present.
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

            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
            }
            else
            {
                Master.SetStatus("Registro borrado", System.Drawing.Color.SteelBlue);
            }
            // Both grids are rebound so the record and its remaining lines reflect the delete or
            // the failed attempt.
            GridViewUnico.DataBind();
            GridView2.DataBind();
        }
        #endregion

        #region Botones de rejilla
        /// <summary>
        /// Leaves the search list for the detail view: the chosen record and its lines are shown
        /// and bound, GridView1 and the search table hidden. The hidden GridView1 keeps the
        /// selected key that inserts depend on.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                GridViewUnico.Visible = true;
                GridViewUnico.DataBind();
                GridView1.Visible = false;
                SearchTable.Visible = false;
                GridView2.Visible = true;
                GridView2.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido seleccionar el presupuesto solicitado. Razón :" + ex.Message, Color.Red);
            }
        }
        /// <summary>
        /// Shows FormView1 in edit mode for the chosen line while both grids remain on screen.
        /// </summary>
        protected void GridView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                FormView1.Visible = true;
                FormView1.ChangeMode(FormViewMode.Edit);
            }
            catch (Exception ex)
            {
                Master.SetStatus("No se ha podido modificar el registro. Razón :" + ex.Message, Color.Red);
            }
        }
        #endregion
        #region Eventos Rejilla
        /// <summary>
        /// Wires a confirm dialog onto every data row's delete button; when the user declines,
        /// onclick returns false and no postback happens. Requires an ImageButton as the first
        /// control in cell 0.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LineaPresupuesto linea = e.Row.DataItem as LineaPresupuesto;
                ImageButton btn = (ImageButton)e.Row.Cells[0].Controls[0];
                // Quotes in Texto are turned into double quotes before JavaScript encoding escapes
                // them: Orden 2 with Texto Chapa 'B' shows as 2-Chapa "B" in the dialog.
                btn.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " + Server.HtmlEncode(linea.Orden.ToString()) + "-" + System.Web.HttpUtility.JavaScriptStringEncode(linea.Texto.Replace("'","\"")) + ".\\n\\n ¿Esta seguro?'))return false");
            }
        }
        /// <summary>
        /// Reacts only to Cancel, which discards the form, sets it back to read-only, hides it and
        /// rebinds GridView2.
        /// </summary>
        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case "Cancel":
                    Master.SetStatus("Actualización cancelada", System.Drawing.Color.SteelBlue);
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView2.DataBind();
                    break;
            }
        }
        /// <summary>
        /// Supplies PresupuestoID from GridView1's selected key so the line is stored under the
        /// chosen record; this throws when nothing is selected or when the values already contain
        /// that key.
        /// </summary>
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
            e.Values.Add("PresupuestoID", GridView1.SelectedDataKey.Value);
        }
        /// <summary>
        /// A failed insert keeps insert mode and the typed values; a completed one needs
        /// AffectedRows of 1 to be reported as added, then the form closes and both grids refresh.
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
            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Registro no añadido.", System.Drawing.Color.Red);
            }
            else
            {
                Master.SetStatus("Registro añadido correctamente", System.Drawing.Color.SteelBlue);
            }
            FormView1.Visible = false;
            GridViewUnico.DataBind();
            GridView2.DataBind();
        }
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
        }
        /// <summary>
        /// Same pattern as the insert handler for edits, keeping edit mode on failure and warning
        /// on any count other than 1.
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

            if (e.AffectedRows != 1)
            {
                Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", System.Drawing.Color.Red);
            }
            else
            {
                Master.SetStatus("Registro modificado", System.Drawing.Color.SteelBlue);
            }
            FormView1.Visible = false;
            GridViewUnico.DataBind();
            GridView2.DataBind();
        }
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
        }
        #endregion
        #region Filtrar datos
        /// <summary>
        /// Requeries GridView1 after clearing the status; the fallback message prefers a non-empty
        /// inner exception message over the outer one.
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

        protected void GridView2_PreRender(object sender, EventArgs e)
        {
        }
        #endregion
        #region Eventos del objectdatasource
        
        /// <summary>
        /// Converts the delete method's int return into AffectedRows so the row-deleted handler can
        /// test it; a null return keeps the default, which counts as not deleted, and a non-int
        /// return throws on the cast.
        /// </summary>
        protected void odsGeneralLineas_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Same conversion for the update method's result.
        /// </summary>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Same conversion for the insert method's result.
        /// </summary>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }
        #endregion

        /// <summary>
        /// NuevaLinea from GridViewUnico opens FormView1 empty in insert mode; the parent key is
        /// added only when the insert is submitted.
        /// </summary>
        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "NuevaLinea")
            {
                Master.CleanStatus();
                FormView1.Visible = true;
                FormView1.ChangeMode(FormViewMode.Insert);
            }
        }

    }
}

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GALVATIX.DL;
using GALVATIX.BL;
using System.Drawing;
using System.Web.UI.HtmlControls;

namespace GALVATIX.Web.Gestion
{
    public partial class GestionGastos : System.Web.UI.Page
    {

        #region public properties
        /// <summary>
        /// Propiedad creada para obtener la maestra de la página
        /// </summary> 
        public MasterPage Master
        {
            // Hides the base Master with the site master type so CleanStatus and SetStatus can be
            // called without a cast at each use.
            get { return (MasterPage)base.Master; }
        }
        #endregion public properties 
    
        #region Eventos Page



        /// <summary>
        /// Permission is checked on every request, postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Comprobamos que el usuario esta autorizado
            if (Session["Usuario"] == null || !((Usuario)Session["Usuario"]).Gasto)
            {
                //Redireccionamos
                Response.Redirect("~\\no_autorizado.aspx");
            }
            if (!IsPostBack)
            {
                
                //Ponermos el foco en el filtro
                txtFilter.Focus();
                //Enlazamos con los datos
                Enlazar_datos();
            }


        }




        /// <summary>
        /// Evento producido cuando se produce un error
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Page_Error(object sender, EventArgs e)
        {
        }


    
        /// <summary>
        /// Evento producido ses ha completado todo el ciclo de carga de la página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
        }

        #endregion eventos Page

        #region eventos Botones

        /// <summary>
        /// Evento producido al pulsar el boton de Añadir 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnAñadirRegistro_Click(object sender, EventArgs e)
        {
            //Limpiamos la barra de estados
            Master.CleanStatus();
            // Insert mode and a hidden grid and search bar make the form the only editable view
            // until Cancel or a successful insert restores them.
            FormView1.Visible = true;
            FormView1.ChangeMode(FormViewMode.Insert);
            GridView1.Visible = false;
            SearchTable.Visible = false;
        }

   

        #endregion eventos Botones 

        #region eventos GridView

        /// <summary>
        /// Evento producido cuando se esta  a punto de borrar una fila
        /// Antes de la llamada al controlador
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        /// <summary>
        /// Evento producido cuando ya se ha borrado una fila
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDeleted(object sender, GridViewDeletedEventArgs e)
        {
            //Comprobamos si se ha producido un error
            if (e.Exception != null)
            {
                //Informamos del error producido y marcamos la exception cómo gestionada
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                  Master.SetStatus("Error : No se ha podido borrar el registro </br>" + e.Exception.Message, Color.Red);

                //Marcamos la excepción cómo gestionada .
                e.ExceptionHandled = true;
            }
            else
            {
                //Enlazamos con los datos
                Enlazar_datos();

                //Han sido borrados los datos o no 
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no borrado. Quizas ha sido borrado por otro usuario", Color.Red);
                else
                    //Informamos que todo ha ido bien
                    Master.SetStatus("Registro borrado", Color.SteelBlue);
               
            }
        }

        /// <summary>
        /// Evento que es lanzado cuando se ha cambiado la selección en la rejilla.
        /// Se selecciona un registro.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // A failure while switching to edit mode is shown in the status bar instead of
            // reaching Page_Error.
            try
            {
                Master.CleanStatus();

                //seleccionamos la fila borrando el error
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
        /// Unlike invoices, every expense row keeps both its buttons; only the delete confirmation
        /// is added.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's DataItem is taken to be a Gasto; any other item type leaves gasto null
                // and the next line throws.
                Gasto gasto = e.Row.DataItem as Gasto;

                //Añadimos código javascript para que cuando se pulse a eliminar, salga confirmación.
                ImageButton ibtnDelete = (ImageButton)e.Row.Cells[0].Controls[0];
                // Single quotes in the description become double quotes so they cannot end the
                // JavaScript string early; Descripcion is assumed non-null.
                ibtnDelete.Attributes.Add("onclick", "if(!confirm('Atención, se borrarán los datos de " 
                    + Server.HtmlEncode(gasto.GastoID.ToString()) + "-" 
                    + System.Web.HttpUtility.JavaScriptStringEncode(gasto.Descripcion.Replace("'","\""))
                    + ".\\n\\n ¿Esta seguro?'))return false");
                 

            }
        }
        #endregion eventos GridView

        #region Eventos FormView


        protected void FormView1_ItemCommand(object sender, FormViewCommandEventArgs e)
        {
            //Si es un cancel es que se ha dejado de los datos . Volvemos a visualizar los datos y ocultamos el formview1 .
            switch (e.CommandName)
            {
                case "Cancel":
                    //Limpiamos el mensaje de informacion
                    Master.SetStatus("Actualización cancelada", Color.SteelBlue);
                    //cambiamos la vista 
                    FormView1.ChangeMode(FormViewMode.ReadOnly);
                    FormView1.Visible = false;
                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    // Rebinding after Cancel refreshes the grid, since it was hidden and may be
                    // stale.
                    Enlazar_datos();
                    break;
               
            }
        }




        /// <summary>
        /// Evento que salta antes de insertar un registro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {
        }

        /// <summary>
        /// Evento que salta después de insertar un registro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FormView1_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            //Comprobamos si se ho producido un error
            if (e.Exception != null)
            {
                //Informamos del error producido y marcamos la exception cómo gestionada
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido insertar el registro <br>" + e.Exception.Message, Color.Red);

               //Marcamos la excepción cómo gestionada .
                e.ExceptionHandled = true;
                //Indicamos que regremos al modo insertar
                e.KeepInInsertMode = true;
               

            }
            else 
            {
                //Ocultamos los formularios
                FormView1.Visible = false;
                //Mostramos  la rejilla
                GridView1.Visible = true;
                //Enlazamos con los datos
                Enlazar_datos();
                //Mostramos las opciones de busqueda
                SearchTable.Visible = true;

                //Mostramos los mensajes correspondientes
                //Han sido añadidos correctamente 
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Registro no añadido.", Color.Red);
                else
                    //Informamos que todo ha ido bien
                    Master.SetStatus("Registro añadido correctamente", Color.SteelBlue);
            }
        }

        /// <summary>
        /// Evento que salta antes de actualizar un registro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {
        }

        /// <summary>
        /// Evento que salta después de actualizar un registro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FormView1_ItemUpdated(object sender, FormViewUpdatedEventArgs e)
        {
            //Comprobamos si se ho producido un error
            if (e.Exception != null)
            {
                //Informamos del error producido y marcamos la exception cómo gestionada
                if (e.Exception.InnerException != null)
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Error : No se ha podido modificar el registro </br>" + e.Exception.Message, Color.Red);

                //Marcamos la excepción cómo gestionada .
                e.ExceptionHandled = true;
                // Staying in edit mode keeps what the user typed so the error can be corrected and
                // the record saved again.
                e.KeepInEditMode= true;

               

            }
            else {
                //Ocultamos formview
                FormView1.Visible = false;
                //Mostramos  la rejilla
                GridView1.Visible = true;
                //Enlazamos con los datos
                Enlazar_datos();
                //Mostramos las opciones de busqueda
                SearchTable.Visible = true;

                //Han sido añadidos correctamente 
                if (e.AffectedRows != 1)
                    Master.SetStatus("Atención. Modificación no grabada. No existen modificaciones o quizas ha sido borrado por otro usuario", Color.Red);
                else
                    //Informamos que todo ha ido bien
                    Master.SetStatus("Registro modificado", Color.SteelBlue);
            }
        }


        #endregion eventos FormView

   

        #region Otros
        /// <summary>
        /// Método que enlaza la rejilla con los datos
        /// </summary>
        private void Enlazar_datos()
        {
            try
            {
              
                //Enlazamos la rejilla con los origenes de datos.
                GridView1.DataBind();
             
          
            }
             
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        #endregion Otros

        #region Eventos formview

        /// <summary>
        /// Evento producido cuando se ha completado la carga de datos en el formview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
 
          
            
            // New expenses default to today's receipt date and an amount of 0; edits keep the
            // stored values.
            if (FormView1.CurrentMode == FormViewMode.Insert)
            {
                ((TextBox)FormView1.FindControl("FechaRecepcionTextBox")).Text = DateTime.Now.ToShortDateString();
                //Sólo al insertar
                ((TextBox)FormView1.FindControl("ImporteTextBox")).Text = "0";
            }
        
        }


      #endregion eventos formview

        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                //Limpiamos los mensajes de status.
                Master.CleanStatus();

                //Activamos el filtro
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message != string.Empty)
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                else
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }



        
        #region Eventos utilización controlador

   

        protected void GridView1_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Evento producido después de un borrado
        /// Normalmente se utilizará para indicar el número de filas afectadas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void odsGeneral_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // The repository's return value is used as the affected-row count; anything but 1 is
            // reported as not deleted.
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

   
        /// <summary>
        /// Evento producido después de una modificación
        /// Normalmente se utilizará para indicar el número de filas afectadas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void odsDetalle_Updated(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // The count set here decides whether ItemUpdated reports success, where 0 means
            // nothing changed or the row is gone.
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }

        /// <summary>
        /// Evento producido después de una inserción
        /// Normalmente se utilizará para indicar el número de filas afectadas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void odsDetalle_Inserted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // Without this count, ItemInserted would report the record as not added even when the
            // insert worked.
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }



        #endregion Eventos utilización controlador

        #region Eventos db. validators

        /// <summary>
        /// An inactive supplier blocks saving until ActivoCheckBox is ticked, and that checkbox's
        /// row appears only after the first rejection.
        /// </summary>
        protected void CustomValidator_ddlProveedorID_ServerValidate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = true; //asumimos al principio que todo va bien

            DropDownList ddlProveedorID = (DropDownList)FormView1.FindControl("ddlProveedorID");
            string proveedorID = ddlProveedorID.SelectedValue;

            CheckBox ActivoCheckBox = (CheckBox)FormView1.FindControl("ActivoCheckBox");
            bool forzarUso = ActivoCheckBox.Checked;

            // An empty selection or a ticked box skips the lookup, so no supplier is loaded in
            // those cases.
            if (proveedorID != "" && forzarUso == false)
            {
                // The selected value must parse as an int, and ObtenerPorID is expected to return
                // a supplier for it.
                Proveedor prov = new ProveedorRepository().ObtenerPorID(Convert.ToInt32(proveedorID));

                //si no es activo
                if (!prov.Activo)
                {
                    //visualizamos el control 
                    var trVerificacion = (HtmlTableRow)FormView1.Row.FindControl("trVerificacion");
                    trVerificacion.Visible = true;

                    args.IsValid = false;
                    ((CustomValidator)source).ErrorMessage = "El proveedor solicitado no está activo. Verifique que desea utilizarlo y marque, en su caso, la casilla de verificación en la linea debajo del proveedor para forzar su uso";
                }

            }

        }

        #endregion Eventos db. validators
    }
}

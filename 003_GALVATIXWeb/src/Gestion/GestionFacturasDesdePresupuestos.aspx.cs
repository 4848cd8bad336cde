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
    public partial class GestionFacturasDesdePresupuestos : System.Web.UI.Page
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
        /// This page is gated by the quote permission rather than the invoice permission, and the
        /// check runs on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Comprobamos que el usuario esta autorizado
            if (Session["Usuario"] == null || !((Usuario)Session["Usuario"]).Presupuesto)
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





        #region eventos GridView

       
        /// <summary>
        /// Evento que es lanzado cuando se ha cambiado la selección en la rejilla.
        /// Se selecciona un registro.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // Selecting a quote shows it alone in GridViewUnico and its lines in GridView2 while
            // the list and search bar are hidden.
            try
            {
                Master.CleanStatus();

                //seleccionamos la fila borrando el error
                GridViewUnico.Visible = true;
                // GridViewUnico and GridView2 are bound explicitly here because they stay hidden,
                // and unbound, until a quote is chosen.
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
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
      
        }
        #endregion eventos GridView

   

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


       
        #region Eventos utilización controlador

   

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
        protected void GridView2_PreRender(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Evento producido después de un borrado
        /// Normalmente se utilizará para indicar el número de filas afectadas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void odsGeneralLineas_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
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
            if (e.ReturnValue != null)
                e.AffectedRows = (int)e.ReturnValue;
        }



        #endregion Eventos utilización controlador



      
        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Generar turns the quote selected in GridView1 into an invoice, so that grid's
            // selection must still be set on this postback.
            if (e.CommandName == "Generar")
            {
                Master.CleanStatus();
                try
                {
                    FacturaRepository facturaRepository = new FacturaRepository();
                    // SelectedDataKey.Value is cast to int, so the grid's key field must be an
                    // integer quote ID.
                    facturaRepository.GenerarFacturaDesdePresupuesto((int)GridView1.SelectedDataKey.Value);

                    //Eliminamos las filas
                    GridView2.Visible = false;
                    // Both detail grids are hidden only after generation succeeds; on error the
                    // user stays on the quote to retry.
                    GridViewUnico.Visible = false;

                    GridView1.Visible = true;
                    SearchTable.Visible = true;
                    // The list is rebound so it reflects the quote just converted.
                    Enlazar_datos();

                    //Mostramos el mensaje
                    Master.SetStatus("Factura generada", Color.Blue);

                }

                catch (Exception ex)
                {
                    Master.SetStatus("Se ha producido un error al intentar generar la factura. Razón :" + ex.Message, Color.Red);
                }
            }
        }
    }
}

using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using GALVATIX.DL;
using System.Drawing;


/*La página de gestión de presupuestos contendrá 2 gridviews.
 * Entendemos que un presupuesto es una cabecera al que están asociadas múltiples líneas.
 * El primer gridview  mostrará la cabecera de todos los presupuestos creados.
 * El segundo Gridview mostrará las líneas del presupuesto seleccionado: las que contengan el mismo Id de cabecera/presupuesto
 * 
 * Estos dos gridviews comparten la misma página pero tienen dos controles ObjectDataSource distintos: el de cabecera y el de líneas.
 * 
 * odsGeneral y odsUnPresupuesto -->cabecera
 * odsGeneralLineas y odsDetalle --->líneas
 * 
 * Con el botón "Aceptar" se acepta el presupuesto seleccionado.
 * 
 */
namespace GALVATIX.Web.Gestion
{
    public partial class GestionAceptacionPresupuestos : Page
    {
        public new MasterPage Master
        {
            // Dentro de la estructura master-child, accedemos a las propiedades del padre (o las consumimos mediante su exposición)
            // para poder modificar los que se puede llamar "parámetros" que no son más que variables públicas o atributos.
            // En este caso, estamos modificando el campo presente debajo de las cabeceras llamado Status donde dependiendo de la variable,
            // color y mensaje vierte instrucciones de seguimiento al usuario bien sean errores o warning o caminos a tomar dependiendo de la
            //secuencia de ejecución del programa
            get { return (MasterPage)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The null test comes first so the cast never runs without a user. Response.Redirect
            // ends the request, so unauthorised users never reach the binding below.
            if (Session["Usuario"] == null || ((Usuario)Session["Usuario"]).Presupuesto == false)
            {
              Response.Redirect("~\\no_autorizado.aspx");
            }
            // The grid binds only on the first request. On postbacks it restores from view state
            // and the handlers rebind when needed.
            if (!IsPostBack)
            {
                
                txtFilter.Focus();
                Enlazar_datos();
            }
        }

        /* Introducción de datos en un GridView con la técnica del Binding más elaborada */
        private void Enlazar_datos()
        {
            try
            {
                // Errors from the data source during binding are caught here and shown as status,
                // so the page still renders.
                GridView1.DataBind();
            }
            catch (Exception ex)
            {
                Master.SetStatus("Se ha producido un error al intentar mostrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
            }
        }

        public void Page_Error(object sender, EventArgs e)
        {
        }

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
           
        }

        /*GridView de maestro-lineas*/
        protected void GridView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                // The view switches from the budget list to the single selected header and its
                // lines. The search table is hidden while a budget is open.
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

        /*GridView de líneas de maestro-lineas*/
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }

        /*Filtrado de dropdownlist*/
        protected void btnFilter_Click(object sender, EventArgs e)
        {
            try
            {
                Master.CleanStatus();
                Enlazar_datos();
            }
            catch (Exception ex)
            {
                // The inner exception's message is preferred when it exists and is not empty.
                if (ex.InnerException != null && ex.InnerException.Message != String.Empty)
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.InnerException.Message, Color.Red);
                }
                else
                {
                    Master.SetStatus("Se ha producido un error al intentar filtrar los datos de la rejilla. Razón :" + ex.Message, Color.Red);
                }
            }
        }

        protected void GridView2_PreRender(object sender, System.EventArgs e)
        {
        }

        /* ODS de las LINEAS */
        protected void odsGeneralLineas_Deleted(object sender, ObjectDataSourceStatusEventArgs e)
        {
            // ObjectDataSource reports -1 affected rows unless the method's int return value is
            // copied in. The cast throws if the method returns another type.
            if (e.ReturnValue != null)
            {
                e.AffectedRows = (int)e.ReturnValue;
            }
        }

        /* ODS del DETALLE o UN PRESUPUESTP*/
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

        protected void GridViewUnico_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Aceptar")
            {
                Master.CleanStatus();
                try
                {
                    PresupuestoRepository pr = new PresupuestoRepository();
                    // GridView1 is hidden but keeps its selection, so its selected key still names
                    // the open budget. Only a return of exactly 1 counts as accepted.
                    if (pr.AceptarPresupuesto((int)GridView1.SelectedDataKey.Value) == 1)
                    {
                        // The view goes back to the list and rebinds it, so the accepted budget
                        // appears with its new state.
                        GridView2.Visible = false;
                        GridViewUnico.Visible = false;
                        GridView1.Visible = true;
                        SearchTable.Visible = true;
                        Enlazar_datos();
                        Master.SetStatus("Presupuesto aceptado", Color.Blue);
                    }
                    else
                    {
                        Master.SetStatus("No se ha podido aceptar el presupuesto", Color.Red);
                    }
                }
                catch (Exception ex)
                {
                    Master.SetStatus("Se ha producido un error al intentar aceptar el presupuesto. Razón :" + ex.Message, Color.Red);
                }
            }
        }
    }
}

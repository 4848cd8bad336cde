/*
 * Lets users with the Factura flag choose a date range and four yes/no options, then renders
 * Facturas.rdlc with them. Page_Load checks access and, on the first request only, fills the date
 * boxes. On the postback, btnMostrar_Click runs after Page_Load, so it runs only for authorised
 * users. It hides the filter form, binds odsFacturas as dsFacturas, passes six string parameters
 * and refreshes the viewer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GALVATIX.BL;

namespace GALVATIX.Web.Reportes
{
    public partial class InformeFacturas : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region control de acceso según perfil
            if (Session["Usuario"] == null || ((GALVATIX.DL.Usuario)Session["Usuario"]).Factura == false)
            {
                // The single-argument Redirect ends the response, so neither the defaults below
                // nor a pending button click run for a rejected user.
                Response.Redirect(@"~\no_autorizado.aspx");
            }
            #endregion
            // On postbacks the text boxes keep whatever the user typed, because the defaults are
            // written only here.
            if (!IsPostBack)
            {

                //Inicialización de los filtros de fecha en un rango de 3 meses
                FechaDesdeTextBox.Text = DateTime.Today.AddMonths(-3).ToShortDateString();
                // Both dates are formatted with the server's current culture, and this text later
                // reaches the report parameters unparsed. AddMonths clamps the day: from the 31st,
                // if the month three back has 30 days, the start becomes the 30th.
                FechaHastaTextBox.Text = DateTime.Today.ToShortDateString();
            }
        }

        protected void btnMostrar_Click(object sender, EventArgs e)
        {
            // After this click the response shows only the viewer; the header and search tables
            // are not rendered.
            HeaderTable.Visible = false;
            SearchTable.Visible = false;
            ReportViewer1.Visible = true;

            ReportViewer1.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
            ReportViewer1.LocalReport.ReportPath=Server.MapPath("~/Reportes/Facturas.rdlc");
            // Clearing before adding keeps exactly one source, named to match the dataset in
            // Facturas.rdlc.
            ReportViewer1.LocalReport.DataSources.Clear();

            Microsoft.Reporting.WebForms.ReportDataSource datasource = new Microsoft.Reporting.WebForms.ReportDataSource("dsFacturas", odsFacturas);
            ReportViewer1.LocalReport.DataSources.Add(datasource);

            //carga de los parámetros de filtrado de las fechas
            Microsoft.Reporting.WebForms.ReportParameter par1 = new Microsoft.Reporting.WebForms.ReportParameter("FechaDesde", FechaDesdeTextBox.Text);
            // Each SetParameters call sets only the parameters in its own array, so these six
            // calls together supply FechaDesde, FechaHasta and the four flags.
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par1 });
            Microsoft.Reporting.WebForms.ReportParameter par2 = new Microsoft.Reporting.WebForms.ReportParameter("FechaHasta", FechaHastaTextBox.Text);
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par2 });

            //carga de los parámetros de informe de observaciones y líneas
            Microsoft.Reporting.WebForms.ReportParameter par3
                     = new Microsoft.Reporting.WebForms.ReportParameter("Observaciones", ObservacionesCheckBox.Checked.ToString());
            // Checked.ToString() sends the strings "True" or "False", so the report must read
            // these parameters as text or booleans.
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par3 });
            Microsoft.Reporting.WebForms.ReportParameter par4
                     = new Microsoft.Reporting.WebForms.ReportParameter("Lineas", LineasCheckBox.Checked.ToString());
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par4 });
            Microsoft.Reporting.WebForms.ReportParameter par5
                     = new Microsoft.Reporting.WebForms.ReportParameter("Emitidas", EmitidasCheckBox.Checked.ToString());
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par5 });
            Microsoft.Reporting.WebForms.ReportParameter par6
                     = new Microsoft.Reporting.WebForms.ReportParameter("NoEmitidas", NoEmitidasCheckBox.Checked.ToString());
            // Nothing forces Emitidas or NoEmitidas to be checked, so both can arrive as "False".
            ReportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { par6 });

            //carga del informe
            ReportViewer1.LocalReport.Refresh();
        }

        #region Generated Code

        /// <summary>
        /// Hides Page.Master with a property of the same type; the cast adds nothing, so callers
        /// get the same object as base.Master.
        /// </summary>
        public new MasterPage Master
        {
            get { return (MasterPage)(base.Master); }
        }
        #endregion
    }
}

namespace GALVATIX.Web.Reportes
{
    public partial class InformeDatosPropios
    {
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsDatosPropios;
    }
}

namespace GALVATIX.Web.Reportes
{
    public partial class InformeUsuarios
    {
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsUsuarios;

        public new global::GALVATIX.Web.MasterPage Master
        {
            get
            {
                return ((global::GALVATIX.Web.MasterPage)(base.Master));
            }
        }
    }
}

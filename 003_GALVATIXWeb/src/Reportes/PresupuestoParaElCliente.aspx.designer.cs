namespace GALVATIX.Web.Reportes
{
    public partial class PresupuestoParaElCliente
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable HeaderTable;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummaryMessage;

        protected global::System.Web.UI.HtmlControls.HtmlTable SearchTable;

        protected global::System.Web.UI.WebControls.Label lblFilter;

        protected global::System.Web.UI.WebControls.TextBox txtFilter;

        protected global::System.Web.UI.WebControls.Button btnFilter;

        protected global::System.Web.UI.WebControls.Label lblOrdenarPor;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrdenar;

        protected global::System.Web.UI.HtmlControls.HtmlTable GridViewTable;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.GridView GridViewUnico;

        protected global::System.Web.UI.HtmlControls.HtmlTable LineasTable;

        protected global::System.Web.UI.WebControls.GridView GridView2;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsPresupuesto;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsDatosPropios;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneral;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsUnPresupuesto;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneralLineas;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsDetalle;

        public new global::GALVATIX.Web.MasterPage Master
        {
            get
            {
                return ((global::GALVATIX.Web.MasterPage)(base.Master));
            }
        }
    }
}

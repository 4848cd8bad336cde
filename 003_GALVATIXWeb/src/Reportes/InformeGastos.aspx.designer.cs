namespace GALVATIX.Web.Reportes
{
    public partial class InformeGastos
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable HeaderTable;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummaryMessage;
        protected global::System.Web.UI.HtmlControls.HtmlTable SearchTable;
        protected global::System.Web.UI.WebControls.Label lblFechaDesde;
        protected global::System.Web.UI.WebControls.TextBox FechaDesdeTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_FechaDesdeTextBox;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator_FechaCreacionTextBox;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton_FechaDesdeTextBox;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_FechaDesdeTextBox;
        protected global::System.Web.UI.WebControls.Label lblFechaHasta;
        protected global::System.Web.UI.WebControls.TextBox FechaHastaTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_FechaHastaTextBox;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator_FechaHastaTextBox;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator2_FechaHastaTextBox;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton_FechaHastaTextBox;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_FechaHastaTextBox;
        protected global::System.Web.UI.WebControls.Label lblObservaciones;
        protected global::System.Web.UI.WebControls.CheckBox ObservacionesCheckBox;
        protected global::System.Web.UI.WebControls.Button btnMostrar;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsGastos;
    }
}

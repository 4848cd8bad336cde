namespace GALVATIX.Web.Gestion
{
    public partial class GestionLineasFactura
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
        protected global::System.Web.UI.HtmlControls.HtmlTable FormViewTable;
        protected global::System.Web.UI.WebControls.FormView FormView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable LineasTable;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneral;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsUnaFactura;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneralLineas;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsDetalle;
    }
}

namespace GALVATIX.Web.Gestion
{
    public partial class GestionRubricas
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable HeaderTable;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummaryMessage;

        protected global::System.Web.UI.HtmlControls.HtmlTable SearchTable;

        protected global::System.Web.UI.WebControls.Label lblFilter;

        protected global::System.Web.UI.WebControls.TextBox txtFilter;

        protected global::System.Web.UI.WebControls.Button btnFilter;

        protected global::System.Web.UI.WebControls.Button btnAñadirRegistro;

        protected global::System.Web.UI.WebControls.Label lblOrdenarPor;

        protected global::System.Web.UI.WebControls.DropDownList ddlOrdenar;

        protected global::System.Web.UI.HtmlControls.HtmlTable GridViewTable;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.HtmlControls.HtmlTable BodyTable;

        protected global::System.Web.UI.WebControls.FormView FormView1;

        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneral;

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

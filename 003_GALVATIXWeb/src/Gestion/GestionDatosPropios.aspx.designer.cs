namespace GALVATIX.Web.Gestion
{
    public partial class GestionDatosPropios
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable HeaderTable;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummaryMessage;
        protected global::System.Web.UI.HtmlControls.HtmlTable GridViewTable;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlTable BodyTable;
        protected global::System.Web.UI.WebControls.FormView FormView1;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsGeneral;
        protected global::System.Web.UI.WebControls.ObjectDataSource odsDetalle;
    }
}

namespace GALVATIX.Web
{
    public partial class Entrada
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable HeaderTable;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummaryMessage;
        protected global::System.Web.UI.HtmlControls.HtmlTable EntradaTable;
        protected global::System.Web.UI.WebControls.TextBox UsuarioTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_UsuarioTextBox;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_PasswordTextBox;
        protected global::System.Web.UI.WebControls.Button ChequearBtn;
        protected global::System.Web.UI.HtmlControls.HtmlTable CambioTable;
        protected global::System.Web.UI.WebControls.TextBox NuevoPasswordTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_NuevoPasswordTextBox;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator_Media_NuevoPasswordTextBox;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator_Alta_NuevoPasswordTextBox;
        protected global::System.Web.UI.WebControls.CustomValidator CustomValidator_NuevoPasswordTextBox;
        protected global::System.Web.UI.WebControls.TextBox ConfirmacionPasswordTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_ConfirmacionPasswordTextBox;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator_ConfirmacionPasswordTextBox;
        protected global::System.Web.UI.WebControls.Button CambiarBtn;
    }
}

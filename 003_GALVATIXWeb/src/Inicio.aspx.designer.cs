namespace GALVATIX.Web
{
    public partial class Inicio
    {
        protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;

        protected global::System.Web.UI.HtmlControls.HtmlTable SearchTable;

        protected global::System.Web.UI.WebControls.Label lblUsuario;

        protected global::System.Web.UI.WebControls.TextBox AliasTextBox;

        protected global::System.Web.UI.WebControls.Label lblUltima;

        protected global::System.Web.UI.WebControls.TextBox UltimaEntrada;
    }
}

namespace GALVATIX.Web
{
    public partial class MasterPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.WebControls.Panel cuerpo;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManagerMasterPage;

        protected global::System.Web.UI.WebControls.HiddenField hdUsuario;

        protected global::System.Web.UI.WebControls.Panel cabecera;

        protected global::GALVATIX.Web.WUCHeader WUCHeaderMain;

        protected global::GALVATIX.Web.WUCMenu WUCMenu;

        protected global::System.Web.UI.WebControls.Label lblMessages;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolderMain;
    }
}

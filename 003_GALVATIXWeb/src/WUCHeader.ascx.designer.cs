namespace GALVATIX.Web
{
    public partial class WUCHeader
    {
        protected global::System.Web.UI.HtmlControls.HtmlAnchor title;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor inicio;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor informacion;
    }
}

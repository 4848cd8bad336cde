namespace GALVATIX.Web
{
    public partial class WUCMenu
    {
        protected global::System.Web.UI.WebControls.Menu Menu1;

        protected global::System.Web.UI.WebControls.SiteMapDataSource WholeSiteMap;
    }
}

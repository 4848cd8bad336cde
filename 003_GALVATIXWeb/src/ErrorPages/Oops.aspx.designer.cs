namespace GALVATIX.Web.ErrorPages
{
    public partial class Oops
    {
        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.Label lblPagina;

        protected global::System.Web.UI.WebControls.Label Label1;

        public new global::GALVATIX.Web.MasterPage Master
        {
            get
            {
                return ((global::GALVATIX.Web.MasterPage)(base.Master));
            }
        }
    }
}

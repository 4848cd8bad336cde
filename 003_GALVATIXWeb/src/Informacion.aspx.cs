namespace GALVATIX.Web
{
    public partial class Informacion : System.Web.UI.Page
    {
         
    }
}

// Stand-in for the CalendarExtender of AjaxControlToolkit, which no registry here serves.
// A plain stand-in for the date-picker popup: it renders nothing, and the date is typed into the
// text box that TargetControlID names.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }

        public string PopupButtonID { get; set; }

        public string Format { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}

using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace GALVATIX.Web
{
    /// <summary>
    /// Mono's ObjectDataSourceView answers -1 rows after every insert, update and delete, whatever
    /// the Inserted, Updated and Deleted handlers of the page set in AffectedRows, so every change
    /// would be reported as not saved. web.config maps asp:ObjectDataSource to this class
    /// (tagMapping): its view runs each operation through Mono's view and hands on the
    /// AffectedRows that the page's handlers set, as ASP.NET does.
    /// </summary>
    public class ObjectDataSourceConFilasAfectadas : ObjectDataSource
    {
        private VistaConFilasAfectadas vista;

        protected override DataSourceView GetView(string viewName)
        {
            if (vista == null)
                vista = new VistaConFilasAfectadas(this, (ObjectDataSourceView)base.GetView(viewName));
            return vista;
        }

        private class VistaConFilasAfectadas : DataSourceView
        {
            private readonly ObjectDataSourceView interior;
            private readonly ObjectDataSource origen;
            private int filasAfectadas;

            public VistaConFilasAfectadas(ObjectDataSource owner, ObjectDataSourceView interior)
                : base(owner, interior.Name)
            {
                this.interior = interior;
                origen = owner;
                interior.DataSourceViewChanged += (sender, e) => OnDataSourceViewChanged(e);
            }

            public override bool CanDelete { get { return interior.CanDelete; } }

            public override bool CanInsert { get { return interior.CanInsert; } }

            public override bool CanUpdate { get { return interior.CanUpdate; } }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                return interior.Select(arguments);
            }

            // The handler is added just before the operation, so it runs after the page's own.
            private void Anotar(object sender, ObjectDataSourceStatusEventArgs e)
            {
                filasAfectadas = e.AffectedRows;
            }

            // Mono turns an empty string into null for a declared parameter (ConvertEmptyStringToNull)
            // and then puts the bound "" back, which no DateTime? or int? parameter accepts; ASP.NET
            // passes null. Handing null on for those values does what ASP.NET does.
            private static void VaciosANulos(IDictionary values, ParameterCollection parametros)
            {
                foreach (Parameter p in parametros)
                    if (p.ConvertEmptyStringToNull && values != null && values.Contains(p.Name) && "".Equals(values[p.Name]))
                        values[p.Name] = null;
            }

            protected override int ExecuteInsert(IDictionary values)
            {
                VaciosANulos(values, origen.InsertParameters);
                interior.Inserted += Anotar;
                try { interior.Insert(values); }
                finally { interior.Inserted -= Anotar; }
                return filasAfectadas;
            }

            protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
            {
                VaciosANulos(values, origen.UpdateParameters);
                interior.Updated += Anotar;
                try { interior.Update(keys, values, oldValues); }
                finally { interior.Updated -= Anotar; }
                return filasAfectadas;
            }

            protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
            {
                interior.Deleted += Anotar;
                try { interior.Delete(keys, oldValues); }
                finally { interior.Deleted -= Anotar; }
                return filasAfectadas;
            }
        }
    }
}

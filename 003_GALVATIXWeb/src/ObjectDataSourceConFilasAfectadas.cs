using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Web.Compilation;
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
            private int filasAfectadas;

            public VistaConFilasAfectadas(IDataSource owner, ObjectDataSourceView interior)
                : base(owner, interior.Name)
            {
                this.interior = interior;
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

            // Mono hands the form's text as it is to a Nullable parameter (int? ProveedorID) and the
            // call fails; ASP.NET converts it, "" to null. Convert it before Mono's view runs.
            private void ConvertirNulables(string metodo, IDictionary values)
            {
                Type tipo = BuildManager.GetType(interior.TypeName, false);
                if (tipo == null || values == null)
                    return;
                foreach (MethodInfo m in tipo.GetMethods())
                    if (m.Name == metodo)
                        foreach (ParameterInfo p in m.GetParameters())
                        {
                            Type subyacente = Nullable.GetUnderlyingType(p.ParameterType);
                            string texto = values.Contains(p.Name) ? values[p.Name] as string : null;
                            if (subyacente != null && texto != null)
                                values[p.Name] = texto == "" ? null : Convert.ChangeType(texto, subyacente, CultureInfo.CurrentCulture);
                        }
            }

            protected override int ExecuteInsert(IDictionary values)
            {
                ConvertirNulables(interior.InsertMethod, values);
                interior.Inserted += Anotar;
                try { interior.Insert(values); }
                finally { interior.Inserted -= Anotar; }
                return filasAfectadas;
            }

            protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
            {
                ConvertirNulables(interior.UpdateMethod, values);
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

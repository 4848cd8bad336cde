// Stand-in for Microsoft's ReportViewer WebForms control (Microsoft.Reporting.WebForms), which no
// registry here serves. A plain stand-in for the report renderer: it reads the .rdlc that
// ReportPath names and, for each data source added, writes an HTML table whose columns are the
// fields the .rdlc declares for the DataSet of that name, one row per item; then it lists the
// parameters set. It applies none of the .rdlc's filters or expressions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode
    {
        /// <summary>
        /// This stub's ProcessingMode has only Local, while the real enum also has Remote and the
        /// real ReportViewer defaults to Remote; here the viewer's ProcessingMode defaults to
        /// Local.
        /// </summary>
        Local
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class LocalReport
    {
        private readonly List<ReportDataSource> dataSources = new List<ReportDataSource>();
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public IList<ReportDataSource> DataSources
        {
            get { return dataSources; }
        }

        internal IList<ReportParameter> Parameters
        {
            get { return parameters; }
        }

        public void SetParameters(IEnumerable<ReportParameter> nuevos)
        {
            foreach (ReportParameter p in nuevos)
            {
                parameters.RemoveAll(r => r.Name == p.Name);
                parameters.Add(p);
            }
        }

        /// <summary>
        /// The body is empty in this stub, whereas the real LocalReport.Refresh reprocesses the
        /// report; here every render reloads the .rdlc and its data anyway.
        /// </summary>
        public void Refresh()
        {
        }
    }

    public class ReportViewer : WebControl
    {
        private readonly LocalReport localReport = new LocalReport();

        public ReportViewer() : base(HtmlTextWriterTag.Div)
        {
        }

        public ProcessingMode ProcessingMode { get; set; }

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(localReport.ReportPath))
                return;

            if (!File.Exists(localReport.ReportPath))
            {
                Mensaje(writer, "No se encuentra la definición del informe '" + Path.GetFileName(localReport.ReportPath) + "'.");
                return;
            }

            XElement informe = XElement.Load(localReport.ReportPath);
            var declarados = informe.Descendants().Where(e => e.Name.LocalName == "ReportParameter")
                .Select(e => (string)e.Attribute("Name")).ToList();

            // A parameter that the .rdlc does not declare only writes a paragraph here and ends
            // the render, where the real control raises an error.
            foreach (ReportParameter p in localReport.Parameters)
            {
                if (!declarados.Contains(p.Name))
                {
                    Mensaje(writer, "El informe no declara el parámetro '" + p.Name + "'.");
                    return;
                }
            }

            foreach (ReportDataSource origen in localReport.DataSources)
            {
                XElement dataSet = informe.Descendants().FirstOrDefault(e => e.Name.LocalName == "DataSet" && (string)e.Attribute("Name") == origen.Name);
                if (dataSet == null)
                {
                    Mensaje(writer, "El informe no declara el conjunto de datos '" + origen.Name + "'.");
                    return;
                }

                var campos = dataSet.Descendants().Where(e => e.Name.LocalName == "Field")
                    .Select(e => new
                    {
                        Nombre = (string)e.Attribute("Name"),
                        Dato = e.Elements().Where(d => d.Name.LocalName == "DataField").Select(d => d.Value).FirstOrDefault() ?? (string)e.Attribute("Name")
                    }).ToList();

                writer.AddAttribute(HtmlTextWriterAttribute.Class, "informe");
                writer.AddAttribute("data-dataset", origen.Name);
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (var campo in campos)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(campo.Nombre);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();

                foreach (object fila in Filas(origen.Value))
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    foreach (var campo in campos)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        var propiedad = fila.GetType().GetProperty(campo.Dato);
                        object valor = propiedad == null ? null : propiedad.GetValue(fila, null);
                        writer.WriteEncodedText(Convert.ToString(valor));
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }

            if (localReport.Parameters.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "parametros");
                writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                foreach (ReportParameter p in localReport.Parameters)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    writer.WriteEncodedText(p.Name + ": " + p.Value);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }

        private static IEnumerable Filas(object valor)
        {
            ObjectDataSource ods = valor as ObjectDataSource;
            if (ods != null)
                return ods.Select() ?? new object[0];

            return (valor as IEnumerable) ?? new object[0];
        }

        private static void Mensaje(HtmlTextWriter writer, string texto)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.P);
            writer.WriteEncodedText(texto);
            writer.RenderEndTag();
        }
    }
}

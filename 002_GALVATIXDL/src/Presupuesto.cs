namespace GALVATIX.DL
{
    using System;
    using System.Collections.Generic;

    public partial class Presupuesto
    {
        public Presupuesto()
        {
            // Both collections start empty so lines and invoices can be added before the first
            // save.
            this.LineasPresupuestos = new HashSet<LineaPresupuesto>();
            this.Facturas = new HashSet<Factura>();
        }

        public int PresupuestoID { get; set; }
        public int ClienteID { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public System.DateTime ValidoHasta { get; set; }
        public string Descripcion { get; set; }
        public bool Aceptado { get; set; }
        public bool Facturado { get; set; }
        public string ObservacionesCliente { get; set; }
        public string ObservacionesInternas { get; set; }
        /// <summary>
        /// Whole-number percentage taken off the sum of the lines.
        /// </summary>
        public int DescuentoAplicado { get; set; }
        public decimal Importe { get; set; }
        public decimal Beneficio { get; set; }

        public virtual Cliente Cliente { get; set; }
        public virtual ICollection<LineaPresupuesto> LineasPresupuestos { get; set; }
        public virtual ICollection<Factura> Facturas { get; set; }
    }
}

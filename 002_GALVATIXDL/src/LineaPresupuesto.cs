/*
 * Holds one line of a Presupuesto with quantity, price, cost and text, linked by PresupuestoID and
 * optionally to a Producto.
 */
namespace GALVATIX.DL
{
    using System;
    
    public partial class LineaPresupuesto
    {
        public int LineaID { get; set; }
        public int PresupuestoID { get; set; }
        public int Orden { get; set; }
        /// <summary>
        /// Nullable, so a line can exist without any linked Producto.
        /// </summary>
        public Nullable<int> ProductoID { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Precio { get; set; }
        public decimal Coste { get; set; }
        public string Texto { get; set; }

        public virtual Presupuesto Presupuesto { get; set; }
        public virtual Producto Producto { get; set; }
    }
}

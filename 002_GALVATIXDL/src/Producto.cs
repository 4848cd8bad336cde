/*
 * Holds one product record with its price, cost, active flag and notes, plus keys and references
 * to its product type, billing type, optional supplier and the budget lines that use it.
 */
namespace GALVATIX.DL
{
    using System;
    using System.Collections.Generic;
    
    public partial class Producto
    {
        public Producto()
        {
            // The budget line set starts empty, not null, so lines can be added to a new product
            // at once.
            this.LineasPresupuesto = new HashSet<LineaPresupuesto>();
        }
    
        public int ProductoID { get; set; }
        public string Nombre { get; set; }
        public string DescripcionPresupuesto { get; set; }
        public int TipoProductoID { get; set; }
        public int FacturacionID { get; set; }
        public decimal Precio { get; set; }
        public bool Activo { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// Nullable, so a product may have no supplier.
        /// </summary>
        public Nullable<int> ProveedorID { get; set; }
        public decimal Coste { get; set; }
    
        public virtual ICollection<LineaPresupuesto> LineasPresupuesto { get; set; }
        public virtual Proveedor Proveedor { get; set; }
        public virtual TipoFacturacion TipoFacturacion { get; set; }
        public virtual TipoProducto TipoProducto { get; set; }
    }
}

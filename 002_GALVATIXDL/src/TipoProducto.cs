/*
 * Describes a product type by ID and description, with the products of that type in a collection
 * that the constructor starts empty.
 */
namespace GALVATIX.DL
{
    using System.Collections.Generic;

    public class TipoProducto
    {
        public TipoProducto()
        {
            this.Productos = new HashSet<Producto>();
        }

        public int TipoProductoID { get; set; }
        public string Descripcion { get; set; }

        public virtual ICollection<Producto> Productos { get; set; }
    }
}

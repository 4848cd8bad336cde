/*
 * Holds one billing type row, keyed by an integer, and the products that use it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GALVATIX.DL
{
    public partial class TipoFacturacion
    {
        public TipoFacturacion()
        {
            // A new billing type starts with an empty product set rather than null, so products
            // can be added at once.
            this.Productos = new HashSet<Producto>();
        }
    
        public int TipoFacturacionID { get; set; }
        public string Descripcion { get; set; }
    
        public virtual ICollection<Producto> Productos { get; set; }
    }
}

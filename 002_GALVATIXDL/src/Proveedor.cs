/*
 * Holds one supplier record with name, contact and bank details, address data with a municipality
 * reference, active flag and notes, and links to the expenses and products tied to that supplier.
 */
namespace GALVATIX.DL
{
    using System.Collections.Generic;
    
    public partial class Proveedor
    {
        /// <summary>
        /// Both collections start as empty sets, not null, so a new supplier can take expenses and
        /// products straight away.
        /// </summary>
        public Proveedor()
        {
            this.Gastos = new HashSet<Gasto>();
            this.Productos = new HashSet<Producto>();
        }
    
        public int ProveedorID { get; set; }
        public string Denominacion { get; set; }
        public bool Activo { get; set; }
        public bool PersonaFisica { get; set; }
        public string Direccion { get; set; }
        public string Codigo_INE { get; set; }
        public string Codigo_postal { get; set; }
        public string TelefonoFijo { get; set; }
        public string TelefonoMovil { get; set; }
        public string CorreoElectronico { get; set; }
        public string IBAN { get; set; }
        public string Observaciones { get; set; }
        public string PersonaDeContacto { get; set; }
        public string NIF { get; set; }
    
        public virtual ICollection<Gasto> Gastos { get; set; }
        public virtual Municipio Municipio { get; set; }
        /// <summary>
        /// Each product listed here should point back to this supplier through its nullable
        /// supplier key.
        /// </summary>
        public virtual ICollection<Producto> Productos { get; set; }
    }
}

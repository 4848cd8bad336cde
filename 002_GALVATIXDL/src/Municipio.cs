namespace GALVATIX.DL
{
    using System.Collections.Generic;

    public partial class Municipio
    {
        /// <summary>
        /// The collections start empty, so clients, suppliers and the firm's data can be linked to
        /// a new town without a null check.
        /// </summary>
        public Municipio()
        {
            this.Clientes = new HashSet<Cliente>();
            this.Proveedores = new HashSet<Proveedor>();
            this.DatosPropios = new HashSet<DatoPropio>();
        }

        /// <summary>
        /// Key of the town: ProvinciaID followed by MunicipioID.
        /// </summary>
        public string Codigo_INE { get; set; }
        public string MunicipioID { get; set; }
        public string ProvinciaID { get; set; }
        public string Nombre { get; set; }

        public virtual Provincia Provincia { get; set; }
        public virtual ICollection<Cliente> Clientes { get; set; }
        public virtual ICollection<Proveedor> Proveedores { get; set; }
        public virtual ICollection<DatoPropio> DatosPropios { get; set; }
    }
}

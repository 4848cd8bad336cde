/*
 * Exposes the Reformas database to Entity Framework 6 as one context, with a set for each table
 * and for each reporting view; callers create an instance, query or change the sets, then save
 * through the base DbContext.
 */
namespace GALVATIX.DL
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class ReformasEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework read the ReformasEntities connection string from
        /// the application configuration, failing if that entry is missing.
        /// </summary>
        public ReformasEntities()
            : base("name=ReformasEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model comes from the mapping named in that connection string, so this runs only
            // if Entity Framework tries to build the model from these classes, which is refused.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Cliente> Clientes { get; set; }
        public DbSet<DatoPropio> DatosPropios { get; set; }
        public DbSet<Factura> Facturas { get; set; }
        public DbSet<Gasto> Gastos { get; set; }
        public DbSet<LineaFactura> LineasFactura { get; set; }
        public DbSet<LineaPresupuesto> LineasPresupuesto { get; set; }
        public DbSet<Municipio> Municipios { get; set; }
        public DbSet<Presupuesto> Presupuestos { get; set; }
        public DbSet<Producto> Productos { get; set; }
        public DbSet<Proveedor> Proveedores { get; set; }
        public DbSet<Provincia> Provincias { get; set; }
        public DbSet<Rubrica> Rubricas { get; set; }
        public DbSet<TipoFacturacion> TiposFacturacion { get; set; }
        public DbSet<TipoProducto> TiposProducto { get; set; }
        public DbSet<Usuario> Usuarios { get; set; }
        public DbSet<VistaGastos> VistaGastos { get; set; }
        public DbSet<VistaProveedores> VistaProveedores { get; set; }
        public DbSet<VistaClientes> VistaClientes { get; set; }
        public DbSet<VistaDatosPropios> VistaDatosPropios { get; set; }
        public DbSet<VistaProductos> VistaProductos { get; set; }
        public DbSet<VistaPresupuestos> VistaPresupuestos { get; set; }
        public DbSet<VistaFacturas> VistaFacturas { get; set; }
        public DbSet<VistaResultados> VistaResultados { get; set; }
    }
}

/*
 * Wraps one ReformasEntities context for reading and writing Producto rows, and that context lives
 * until Dispose is called. List reads call ToList inside try blocks, so query errors surface here
 * rather than when the caller enumerates. Writes go through SaveChanges, which applies the same
 * error wrapping. Actualizar and Eliminar first load the entity through ObtenerPorID on the same
 * context, change or remove it, then save, returning 0 when the ID is not found. Each caught
 * exception is rethrown as a plain Exception carrying only the message from
 * MensajeError.Crear_mensaje, so the original exception type is lost.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GALVATIX.DL
{
    public class ProductoRepository : IDisposable
    {
        /// <summary>
        /// Guards Dispose so the context is disposed at most once.
        /// </summary>
        private bool disposedValue;

        #region Métodos de selección con el Método LINQ 

        #region Seleccionar productos que cumplan los filtros
        /// <returns>productos que cumplan los filtros</returns>
        public IEnumerable<Producto> GetProductos(string Nombre, string OrdenarPor)
        {
            IEnumerable<Producto> lista;

            // A null or whitespace-only Nombre becomes empty, which the Where clauses below treat
            // as no filter; otherwise surrounding spaces are dropped, so "  tubo " becomes "tubo".
            Nombre = Nombre == null || Nombre.Trim() == string.Empty ? string.Empty : Nombre.Trim();

            try
            {
                DbSet<Producto> Productos = context.Set<Producto>();
                // The comparison is case-sensitive. Only "productoID" and "proveedor" pick another
                // order, and any other value, including null, sorts by Nombre.
                if (OrdenarPor == "productoID")
                {
                    // Include loads Proveedor, TipoProducto and TipoFacturacion together with the
                    // products, so callers can read them from the returned list. Name matching is
                    // case-insensitive because both sides are upper-cased.
                    lista = Productos.Include("Proveedor").Include("TipoProducto").Include("TipoFacturacion")
                    .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                    .OrderBy(r => r.ProductoID)
                    .ToList();
                }
                else if (OrdenarPor == "proveedor")
                {
                    // Sorts by the related provider's Denominacion rather than by ProveedorID.
                    lista = Productos.Include("Proveedor").Include("TipoProducto").Include("TipoFacturacion")
                    .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                    .OrderBy(r => r.Proveedor.Denominacion)
                    .ToList();
                }
                else
                {
                    lista = Productos.Include("Proveedor").Include("TipoProducto").Include("TipoFacturacion")
                    .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                    .OrderBy(r => r.Nombre)
                    .ToList();
                }
            }
            catch (Exception e)
            {
                throw new Exception(MensajeError.Crear_mensaje(e));
            }

            return lista;
        }
        #endregion

        /// <summary>
        /// Unlike the filtered overload, this one includes no related entities and returns every
        /// product, active or not, ordered by Nombre.
        /// </summary>
        public IEnumerable<Producto> GetProductos()
        {
            try
            {
                return context.Productos.OrderBy(r => r.Nombre).ToList();

            }
            catch (Exception e)
            {
                throw new Exception(MensajeError.Crear_mensaje(e));
            }

        }

        public IEnumerable<Producto> GetProductosActivos()
        {
            try
            {
                // Only rows with Activo set are returned, ordered by Nombre.
                return context.Productos.Where(r => r.Activo).OrderBy(r => r.Nombre).ToList();

            }
            catch (Exception e)
            {
                throw new Exception(MensajeError.Crear_mensaje(e));
            }

        }

        public IEnumerable<VistaProductos> GetProductosParaReporte()
        {
            try
            {
                // The view is returned as it is, with no filter or order applied here.
                return context.VistaProductos.ToList();

            }
            catch (Exception e)
            {
                throw new Exception(MensajeError.Crear_mensaje(e));
            }

        }
        #endregion

        #region Métodos de la Transacciones 

        #region Insertar
        /// <returns>el número de filas afectadas</returns>
        public int Insertar(
            string Nombre,
            string DescripcionPresupuesto,
            int TipoProductoID,
            int FacturacionID,
            decimal Precio,
            bool Activo,
            string Observaciones,
            int? ProveedorID,
            
            decimal Coste)
        {
            // Nombre and DescripcionPresupuesto are trimmed, so a null for either throws before
            // anything is added. Observaciones is stored without trimming.
            var model = new Producto()
            {
                ProductoID = 0,
                Nombre = Nombre.Trim(),
                DescripcionPresupuesto = DescripcionPresupuesto.Trim(),
                TipoProductoID = TipoProductoID,
                FacturacionID = FacturacionID,
                Precio = Precio,
                Activo = Activo,
                Observaciones = Observaciones,
                ProveedorID = ProveedorID,
                Coste = Coste
            };
            // Add only marks the entity for insertion. Nothing reaches the database until
            // SaveChanges on the next line, and its affected-row count is returned.
            context.Productos.Add(model);

            return SaveChanges();
        }
        #endregion

        #region Obtener por ID
        /// <returns>el objeto en caso de que lo encuentre</returns>
        public Producto ObtenerPorID(int ProductoID)
        {
            // Find checks entities already tracked by this context before querying, and returns
            // null when no row has that key. It sits outside a try, so its exceptions are not
            // rewrapped.
            return context.Productos.Find(ProductoID);
        }
        #endregion

        #region Eliminar
        /// <returns>el número de filas afectadas</returns>
        public int Eliminar(int ProductoID)
        {
            Producto model = ObtenerPorID(ProductoID);

            // A missing ID returns 0, the same as nothing affected, instead of throwing.
            if (model == null) { return 0; }

            context.Productos.Remove(model);

            return SaveChanges();
        }
        #endregion

        #region Actualizar
        /// <returns>el número de filas afectadas</returns>
        public int Actualizar(
            int ProductoID,
            string Nombre,
            string DescripcionPresupuesto,
            int TipoProductoID,
            int FacturacionID,
            decimal Precio,
            bool Activo,
            string Observaciones,
            int? ProveedorID,
            decimal Coste)
        {
            Producto model = ObtenerPorID(ProductoID);

            if (model == null) { return 0; }

            // The changes go to the tracked entity, so SaveChanges detects them. A null Nombre or
            // DescripcionPresupuesto throws at the Trim calls.
            model.Nombre = Nombre.Trim();
            model.DescripcionPresupuesto = DescripcionPresupuesto.Trim();
            model.TipoProductoID = TipoProductoID;
            model.FacturacionID = FacturacionID;
            model.Precio = Precio;
            model.Activo = Activo;
            model.Observaciones = Observaciones;
            model.ProveedorID = ProveedorID;
            model.Coste = Coste;

            return SaveChanges();
        }
        #endregion

        #region Grabar
        /// <returns>el número de filas afectadas</returns>
        public int SaveChanges()
        {
            try
            {
                // Commits every pending change on the shared context, not only the caller's latest
                // one, so any earlier unsaved edits are written too.
                return context.SaveChanges();

            }
            catch (Exception e)
            {
                throw new Exception(MensajeError.Crear_mensaje(e));
            }
        }
        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Created when the repository is constructed, so each instance has its own context until
        /// Dispose.
        /// </summary>
        ReformasEntities context = new ReformasEntities();

        /// <summary>
        /// Este código se agrega para implementar correctamente el patrón descartable.
        /// </summary>
        /// <param name="disposing">es true si se desechan los recursos administrados</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    context.Dispose();
                }
            }
            // The flag is set even when disposing is false, so a later Dispose(true) will not
            // dispose the context.
            disposedValue = true;
        }

        // Este código se agrega para implementar correctamente el patrón descartable.
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el método Dispose(boolean disposing) anterior.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

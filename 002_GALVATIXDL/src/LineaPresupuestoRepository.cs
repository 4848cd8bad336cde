/*
 * Manages the product lines of one budget, identified by PresupuestoID, through a context owned by
 * each repository instance. Each line copies Precio and Coste from its product when it is inserted
 * or updated, and a new line gets an Orden 10 past the current last line. After every save,
 * PresupuestoRepository.Recalcular runs on a fresh instance, followed by Reordenar after updates
 * and deletes. Query and save errors are rethrown with a message from MensajeError.Crear_mensaje.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace GALVATIX.DL
{
    public class LineaPresupuestoRepository : IDisposable
    {
        private ReformasEntities context = new ReformasEntities();

        public IEnumerable<LineaPresupuesto> GetLineasPresupuesto(int PresupuestoID)
        {
            try
            {
                // Producto and its TipoProducto are eager-loaded so callers can read product data
                // from each returned line.
                return context.LineasPresupuesto.Include("Producto").Include("Producto.TipoProducto")
                    .Where(r => r.PresupuestoID == PresupuestoID)
                    .OrderBy(r => r.Orden).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        public int Insertar(int ProductoID, decimal Cantidad, string Texto, int PresupuestoID)
        {
            var ultimoOrden = UltimoNumeroOrden(PresupuestoID);
            // The product must exist: its Precio and Coste are read straight away, so an unknown
            // ProductoID fails with a null reference.
            var prod = new ProductoRepository().ObtenerPorID(ProductoID);

            var r = new LineaPresupuesto();
            r.LineaID = 0;
            // Same numbering as for invoice lines: a last Orden of 30 gives 40, and a budget with
            // no lines gives 10.
            r.Orden = ultimoOrden + 10;
            r.ProductoID = ProductoID;
            r.PresupuestoID = PresupuestoID;
            r.Cantidad = Cantidad;
            // Price and cost are copies taken now. Later changes to the product reach this line
            // only when Actualizar re-reads them.
            r.Precio = prod.Precio;
            r.Coste = prod.Coste;
            r.Texto = Texto;
            context.LineasPresupuesto.Add(r);
            int guardados = SaveChanges();

            new PresupuestoRepository().Recalcular(PresupuestoID);

            return guardados;
        }


        private  int  UltimoNumeroOrden(int PresupuestoID)
        {
            int ultimoOrden = 0;
            try
            {
                 // Last throws on a budget with no lines. The empty catch then leaves 0, and it
                 // also hides any query failure.
                 var ultimo=  context.LineasPresupuesto
                     .Where(r => r.PresupuestoID == PresupuestoID)
                     .OrderBy(r => r.Orden)
                     .ToList().Last();

                ultimoOrden =ultimo.Orden;
            }
            catch { }

            return ultimoOrden;
        }


        public LineaPresupuesto ObtenerPorID(int LineaID)
        {
            return context.LineasPresupuesto.Find(LineaID);
        }


        public int Eliminar(int LineaID)
        {
            var r = ObtenerPorID(LineaID);
            if (r == null)
                return 0;

            // Captured before removal so the budget can be recalculated and reordered afterwards.
            int presID = r.PresupuestoID;
            context.LineasPresupuesto.Remove(r);
            int guardado = SaveChanges();

            new PresupuestoRepository().Recalcular(presID);
            new PresupuestoRepository().Reordenar(presID);

            return guardado;
        }


        public int Actualizar(int LineaID, int Orden, int ProductoID, decimal Cantidad, string Texto)
        {
            var r = ObtenerPorID(LineaID);
            if (r == null)
                return 0;

            // The product is fetched again even when ProductoID is unchanged, so Precio and Coste
            // are refreshed to the product's current values on every update.
            var prod = new ProductoRepository().ObtenerPorID(ProductoID);

            r.Orden = Orden;
            r.ProductoID = ProductoID;
            r.Cantidad = Cantidad;
            r.Precio = prod.Precio;
            r.Coste = prod.Coste;
            r.Texto = Texto.Trim();
            var guardado = SaveChanges();

            // Runs after the save, so the budget is recalculated from stored data. r still holds
            // PresupuestoID after SaveChanges.
            new PresupuestoRepository().Recalcular(r.PresupuestoID);
            new PresupuestoRepository().Reordenar(r.PresupuestoID);

            return guardado;
        }


        public int SaveChanges()
        {
            try
            {
                return context.SaveChanges();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        #region Dispose
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
                if (disposing)
                    context.Dispose();

            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}

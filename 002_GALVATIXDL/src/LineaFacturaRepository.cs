/*
 * Manages the text-and-amount lines of one invoice, identified by FacturaID, through a context
 * owned by each repository instance. New lines are numbered after the current last Orden in steps
 * of 10. Every change is saved first and then followed by FacturaRepository.Recalcular, and by
 * Reordenar after updates and deletes, each on a fresh FacturaRepository. Query and save errors
 * are rethrown with a message from MensajeError.Crear_mensaje.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace GALVATIX.DL
{
    public class LineaFacturaRepository : IDisposable
    {
        private ReformasEntities context = new ReformasEntities();

        public IEnumerable<LineaFactura> GetLineasFactura(int FacturaID)
        {
            try
            {
                // Lines come back sorted by Orden, the value that Insertar and Actualizar
                // maintain.
                return context.LineasFactura
                    .Where(r => r.FacturaID == FacturaID)
                    .OrderBy(r => r.Orden).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        public int Insertar(int FacturaID, string Texto, decimal Importe)
        {
            var ultimoOrden = UltimoNumeroOrden(FacturaID);

            var r = new LineaFactura();
            r.LineaID = 0;
            // Existing Orden values 10, 20 and 30 give 40; an invoice with no lines gives 10. The
            // gap of 10 lets an Orden such as 15, set through Actualizar, sort between 10 and 20.
            r.Orden = ultimoOrden + 10;
            r.FacturaID = FacturaID;
            r.Texto = Texto.Trim();
            r.Importe = Importe;

            context.LineasFactura.Add(r);
            int guardados = SaveChanges();

            // Runs only after the save, so the new line is already stored when the invoice is
            // recalculated.
            new FacturaRepository().Recalcular(FacturaID);

            return guardados;
        }


        private int UltimoNumeroOrden(int FacturaID)
        {
            int ultimoOrden = 0;
            try
            {
                // Loads every line of the invoice and takes the highest Orden. Last throws when
                // there are none, and the empty catch turns that, or any other failure, into 0.
                var ultimo = context.LineasFactura
                    .Where(r => r.FacturaID == FacturaID)
                    .OrderBy(r => r.Orden)
                    .ToList().Last();

                ultimoOrden = ultimo.Orden;
            }
            catch { }

            return ultimoOrden;
        }



        public LineaFactura ObtenerPorID(int LineaID)
        {
            return context.LineasFactura.Find(LineaID);
        }


        public int Eliminar(int LineaID)
        {
            var r = ObtenerPorID(LineaID);
            if (r == null)
                return 0;

            // The owning invoice is captured before removal so it can be recalculated and
            // reordered afterwards.
            int facturaID = r.FacturaID;
            context.LineasFactura.Remove(r);
            int guardado = SaveChanges();

            new FacturaRepository().Recalcular(facturaID);
            new FacturaRepository().Reordenar(facturaID);

            return guardado;
        }


        public int Actualizar(int LineaID, int Orden, string Texto, decimal Importe)
        {
            var r = ObtenerPorID(LineaID);
            if (r == null)
                return 0;

            r.Orden = Orden;
            r.Texto = Texto.Trim();
            r.Importe = Importe;

            var guardado = SaveChanges();

            new FacturaRepository().Recalcular(r.FacturaID);
            new FacturaRepository().Reordenar(r.FacturaID);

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

/*
 * Reads and writes Gasto records through one ReformasEntities context that each repository
 * instance creates and owns until Dispose. GetGastos can filter by a case-insensitive text match
 * on Descripcion and sort by a named column; the other reads return whole lists, and ObtenerPorID
 * looks up one record by key. Insertar, Actualizar and Eliminar change tracked entities and then
 * call SaveChanges, which commits every pending change in the shared context at once and returns
 * the number of rows written. Query and save failures are rethrown as a plain Exception carrying
 * the message from MensajeError.Crear_mensaje.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace GALVATIX.DL
{
    public class GastoRepository : IDisposable
    {
        /// <summary>
        /// Held for the repository's whole life, so entities returned by ObtenerPorID stay tracked
        /// and later property edits are picked up by SaveChanges; released only through Dispose.
        /// </summary>
        private ReformasEntities context = new ReformasEntities();


        public IEnumerable<Gasto> GetGastos(string Descripcion, string OrdenarPor)
        {
            var entidad = context.Set<Gasto>();
            // Null or blank text becomes empty, which turns the filter off. Otherwise surrounding
            // spaces are removed, so "  pintura " matches a Descripcion such as "Pintura
            // exterior", because both sides are upper-cased before Contains.
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();

            IEnumerable<Gasto> datos = null;
            try
            {
                // OrdenarPor picks the sort key: "gastoID", "fechaRecepcion", "proveedor"
                // (supplier Denominacion) or "rubrica" (Rubrica Descripcion). Any other value,
                // including null, sorts by Descripcion. The comparison is exact and
                // case-sensitive, so "GastoID" falls to the default.
                if (OrdenarPor == "gastoID")
                {
                    // Include loads Proveedor and Rubrica with each Gasto. ToList runs the query
                    // here, inside the try, so database errors are caught below rather than when
                    // the caller enumerates.
                    datos = entidad
                        .Include("Proveedor")
                        .Include("Rubrica")
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty)
                        .OrderBy(r => r.GastoID).ToList();
                }
                else
                {
                    if (OrdenarPor == "fechaRecepcion")
                        datos = entidad
                            .Include("Proveedor")
                            .Include("Rubrica")
                            .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty)
                            .OrderBy(r => r.FechaRecepcion).ToList();
                    else
                    {
                        if (OrdenarPor == "proveedor")
                            datos = entidad
                                .Include("Proveedor")
                                .Include("Rubrica")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty)
                                .OrderBy(r => r.Proveedor.Denominacion).ToList();
                        else
                        {
                            if (OrdenarPor == "rubrica")
                                datos = entidad
                                    .Include("Proveedor")
                                    .Include("Rubrica")
                                    .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty)
                                    .OrderBy(r => r.Rubrica.Descripcion).ToList();
                            else
                                datos = entidad
                                    .Include("Proveedor")
                                    .Include("Rubrica")
                                    .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty)
                                    .OrderBy(r => r.Descripcion).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception whose message is built from the caught one.
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }

            return datos;
        }


        public IEnumerable<Gasto> GetGastos()
        {
            try
            {
                // Unfiltered, sorted by Descripcion, and without Include, so Proveedor and Rubrica
                // are not eager-loaded here.
                return context.Gastos.OrderBy(r => r.Descripcion).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        public IEnumerable<VistaGastos> GetGastosParaReporte()
        {
            try
            {
                // Returns VistaGastos rows in whatever order the query yields, with no sorting or
                // filtering.
                return context.VistaGastos.ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        /// <summary>
        /// Descripcion must not be null, because it is trimmed. The other values are stored as
        /// given.
        /// </summary>
        public int Insertar(DateTime FechaRecepcion, DateTime? FechaEmision, int? ProveedorID, int? AñoFiscal, int? Numero, string Descripcion, decimal Importe, int RubricaGastoID, string Observaciones)
        {
            var r = new Gasto();
            r.GastoID = 0;
            r.FechaRecepcion = FechaRecepcion;
            r.FechaEmision = FechaEmision;
            r.ProveedorID = ProveedorID;
            r.AñoFiscal = AñoFiscal;
            r.Numero = Numero;
            r.Descripcion = Descripcion.Trim();
            r.Importe = Importe;
            r.RubricaGastoID = RubricaGastoID;
            r.Observaciones = Observaciones;

            // Add only queues the insert. SaveChanges writes it and returns the row count,
            // normally 1, and also writes any other change pending in this context.
            context.Gastos.Add(r);

            return SaveChanges();
        }


        public Gasto ObtenerPorID(int GastoID)
        {
            // Find looks in the context's tracked entities first and queries the database only if
            // needed. It returns null when no Gasto has that key. This call is not wrapped, so its
            // errors keep their original type.
            return context.Gastos.Find(GastoID);
        }


        public int Eliminar(int GastoID)
        {
            var r = ObtenerPorID(GastoID);
            // A missing record is not an error: the method simply reports 0 rows written.
            if (r == null)
                return 0;

            context.Gastos.Remove(r);
            return SaveChanges();
        }


        public int Actualizar(int GastoID, DateTime FechaRecepcion, DateTime? FechaEmision, int? ProveedorID, int? AñoFiscal, int? Numero, string Descripcion, decimal Importe, int RubricaGastoID, string Observaciones)
        {
            var r = ObtenerPorID(GastoID);
            if (r == null)
                return 0;

            // The found entity is tracked, so plain property assignments are enough for
            // SaveChanges to issue the update. GastoID itself is never changed.
            r.FechaRecepcion = FechaRecepcion;
            r.FechaEmision = FechaEmision;
            r.ProveedorID = ProveedorID;
            r.AñoFiscal = AñoFiscal;
            r.Numero = Numero;
            r.Descripcion = Descripcion.Trim();
            r.Importe = Importe;
            r.RubricaGastoID = RubricaGastoID;
            r.Observaciones = Observaciones;

            return SaveChanges();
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
        /// <summary>
        /// Guards Dispose so the context is disposed at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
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

/*
 * Reads and writes Proveedor rows through one ReformasEntities context that each repository
 * instance owns until Dispose. The query methods filter and sort in the database and call ToList
 * inside a try block, so any failure surfaces there. Such failures are rethrown as a plain
 * Exception whose message is built by MensajeError.Crear_mensaje. Insertar, Actualizar and
 * Eliminar change tracked entities, then commit through SaveChanges, which wraps errors the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.EntityClient;

namespace GALVATIX.DL
{
    public class ProveedorRepository : IDisposable
    {
        /// <summary>
        /// Every method shares this context for the life of the repository, so an entity loaded by
        /// ObtenerPorID is still tracked when Actualizar or Eliminar calls SaveChanges.
        /// </summary>
        private ReformasEntities context = new ReformasEntities();
        private bool disposedValue;

        /// <summary>
        /// Returns suppliers whose Denominacion contains the search text, ignoring case. They are
        /// sorted by the key named in OrdenarPor: "proveedorID", "activo" or "nif". Any other
        /// value, null included, sorts by Denominacion.
        /// </summary>
        public IEnumerable<Proveedor> GetProveedores(string Denominacion, string OrdenarPor)
        {
            IEnumerable<Proveedor> registros;
            DbSet<Proveedor> consulta = context.Set<Proveedor>();

            // Null or blank text becomes empty, which makes the second condition in each filter
            // true, so every row is returned. Other text loses its surrounding spaces, so "
            // hierro " searches for "hierro".
            Denominacion = Denominacion == null || Denominacion.Trim() == string.Empty ? string.Empty : Denominacion.Trim();
            try
            {
                if (OrdenarPor == "proveedorID")
                {
                    registros = consulta.Where(
                        r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty
                    ).OrderBy(r => r.ProveedorID).ToList();
                }
                else if (OrdenarPor == "activo")
                {
                    registros = consulta.Where(
                        r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty
                    ).OrderBy(r => r.Activo).ToList();
                }
                else if (OrdenarPor == "nif")
                {
                    registros = consulta.Where(
                        r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty
                    ).OrderBy(r => r.NIF).ToList();
                }
                else
                {
                    registros = consulta.Where(
                        r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty
                    ).OrderBy(r => r.Denominacion).ToList();
                }

            }
            catch (Exception ex)
            {
                // This also catches failures raised while the query runs inside ToList. Callers
                // receive only a plain Exception with the built message, not the original
                // exception type.
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
            return registros;
        }

        public IEnumerable<Proveedor> GetProveedores()
        {
            try
            {
                return context.Proveedores.OrderBy(r => r.Denominacion).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public IEnumerable<Proveedor> GetProveedoresActivos()
        {
            try
            {
                return context.Proveedores.Where(r => r.Activo == true).OrderBy(r => r.Denominacion).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public IEnumerable<VistaProveedores> GetProveedoresParaReporte()
        {
            try
            {
                // No ordering is applied, so rows come back in whatever order the database returns
                // them.
                return context.VistaProveedores.ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        /// <summary>
        /// NIF and Denominacion must not be null, because ToUpper and Trim are called on them
        /// directly; the other values are stored as given. Returns the SaveChanges count, which is
        /// 1 for this single new row.
        /// </summary>
        public Int32 Insertar(string NIF, string Denominacion, bool Activo, bool PersonaFisica, string Direccion, string Codigo_INE,
                                string Codigo_postal, string TelefonoFijo, string TelefonoMovil, string CorreoElectronico, string IBAN, string Observaciones, String PersonaDeContacto)
        {
            var registro = new Proveedor();
            registro.ProveedorID = 0;
            registro.NIF = NIF.ToUpper();
            registro.Denominacion = Denominacion.Trim();
            registro.Activo = Activo;
            registro.PersonaFisica = PersonaFisica;
            registro.Direccion = Direccion;
            registro.Codigo_INE = Codigo_INE;
            registro.Codigo_postal = Codigo_postal;
            registro.TelefonoFijo = TelefonoFijo;
            registro.TelefonoMovil = TelefonoMovil;
            registro.CorreoElectronico = CorreoElectronico;
            registro.IBAN = IBAN;
            registro.Observaciones = Observaciones;
            registro.PersonaDeContacto = PersonaDeContacto;
            context.Proveedores.Add(registro);
            return SaveChanges();
        }

        public Proveedor ObtenerPorID(Int32 ProveedorID)
        {
            // Find first looks among the entities this context already tracks, then queries the
            // database, and returns null when no row has that key. It is not wrapped in a try
            // block, so its errors reach the caller unchanged.
            return context.Proveedores.Find(ProveedorID);
        }

        public Int32 Eliminar(Int32 ProveedorID)
        {
            Proveedor proveedor = ObtenerPorID(ProveedorID);
            if (proveedor == null) return 0;        //Si no exixte no hace nada

            // Remove only marks the entity for deletion; SaveChanges sends the delete, and its
            // count of 1 tells success apart from the not-found 0.
            context.Proveedores.Remove(proveedor);
            return SaveChanges();
        }

        public Int32 Actualizar(Int32 ProveedorID, string NIF, string Denominacion, bool Activo, bool PersonaFisica, string Direccion, string Codigo_INE,
                                string Codigo_postal, string TelefonoFijo, string TelefonoMovil, string CorreoElectronico, string IBAN, string Observaciones, String PersonaDeContacto)
        {
            // Every field is overwritten, with the same uppercasing and trimming as Insertar. A
            // result of 0 can also mean the new values equal the stored ones, because nothing is
            // then written.
            var actualizar = ObtenerPorID(ProveedorID);
            if (actualizar == null) return 0;        //Si no exixte no hace nada
            
            actualizar.NIF = NIF.ToUpper();
            actualizar.Denominacion = Denominacion.Trim();
            actualizar.Activo = Activo;
            actualizar.PersonaFisica = PersonaFisica;
            actualizar.Direccion = Direccion;
            actualizar.Codigo_INE = Codigo_INE;
            actualizar.Codigo_postal = Codigo_postal;
            actualizar.TelefonoFijo = TelefonoFijo;
            actualizar.TelefonoMovil = TelefonoMovil;
            actualizar.CorreoElectronico = CorreoElectronico;
            actualizar.IBAN = IBAN;
            actualizar.Observaciones = Observaciones;
            actualizar.PersonaDeContacto = PersonaDeContacto;

            return SaveChanges();
        }

        public Int32 SaveChanges()
        {
            try
            {
                // Returns the number of entities written; any validation or database error is
                // rethrown as a plain Exception.
                return context.SaveChanges();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }
        //Included damage control some resources and offer a way to clean resources unmanaged if Dispose is invoked 
        //multiple times
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    context.Dispose();
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

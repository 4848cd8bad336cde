/*
 * Reads and writes Municipio rows through one ReformasEntities context that is created with the
 * repository and released by Dispose. Reads run their query at once with ToList and return plain
 * lists. Update and delete first look the row up by Codigo_INE and return 0 without saving when no
 * row is found. Every save goes through SaveChanges, which rethrows any failure as a new Exception
 * whose message comes from MensajeError.Crear_mensaje.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace GALVATIX.DL
{
    public class MunicipioRepository : IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// The methods share this context, so entities it tracks stay attached across calls until
        /// the repository is disposed.
        /// </summary>
        private ReformasEntities context = new ReformasEntities();

        public IEnumerable<Municipio> GetMunicipios(string Nombre, string OrdenarPor)
        {
            DbSet<Municipio> tabla;
            // Null or blank input becomes empty, and the Where clauses below read that as match
            // all. For example, "  ma " becomes "ma" and matches any name containing MA, in any
            // case.
            Nombre = (Nombre == null || Nombre.Trim() == string.Empty) ? string.Empty : Nombre.Trim();


            IEnumerable<Municipio> Municipios;

            try
            {
                tabla = context.Set<Municipio>();

                // Any other OrdenarPor value, including null and differently cased keys, falls
                // through to ordering by Nombre.
                if (OrdenarPor == "municipio")
                {
                    // ToUpper on both sides makes Contains ignore case. Include loads each row's
                    // Provincia, which the provincia ordering also reads.
                    Municipios = tabla
                                .Include("Provincia")
                                .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                                 .OrderBy(r => r.MunicipioID)
                                   .ToList();
                }


                else if (OrdenarPor == "provincia")
                {
                    Municipios = tabla
                                .Include("Provincia")
                                .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                                 .OrderBy(r => r.Provincia.Descripcion)
                                   .ToList();
                }


                else if (OrdenarPor == "codigo_INE")
                {
                    Municipios = tabla
                                .Include("Provincia")
                                .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                                 .OrderBy(r => r.Codigo_INE)
                                   .ToList();
                }
               
                else 
                {
                     Municipios = tabla
                                .Include("Provincia")
                                .Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                                 .OrderBy(r => r.Nombre)
                                   .ToList();
                }
            }
            catch (Exception ex)
            {
                // Only the built message is passed on; the caught exception is not attached as an
                // inner exception.
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
            return Municipios;
        }


        public IEnumerable<Municipio> GetMunicipios()
        {
            try
            {

                // Unlike the filtered overload, this does not load Provincia.
                return context.Municipios
                                 .OrderBy(r => r.Nombre)
                                  .ToList();


            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }


        public int Insertar(string Codigo_INE, string MunicipioID, string ProvinciaID, string Nombre)
        {
            Municipio r = new Municipio();

            r.Codigo_INE= Codigo_INE;
            r.MunicipioID = MunicipioID;
            r.ProvinciaID = ProvinciaID;
            r.Nombre = Nombre;
            

            // Add only starts tracking the row; it is stored when SaveChanges runs, and any
            // failure arrives below already rewrapped.
            context.Municipios.Add(r);
            try
            {
                return SaveChanges();
            }
            catch
            {
                // The context outlives this call: a row that was not stored must not stay tracked,
                // or every later save of this repository would try it again.
                context.Entry(r).State = EntityState.Detached;
                throw;
            }

        }

        /// <summary>
        /// Obtener un registro según el código.
        /// </summary>
        /// <param name="Codigo_INE"></param>
        /// <returns></returns>
        public Municipio ObtenerPorID(string Codigo_INE)
        {
            // Find returns an entity this context already tracks before it queries the database,
            // so edits made here but not yet saved show up in the result.
            return context.Municipios.Find(Codigo_INE);
        }

        public int Eliminar(string Codigo_INE)
        {
            Municipio r = ObtenerPorID(Codigo_INE);
            if (r == null)
                return 0;

            context.Municipios.Remove(r);
            // Returns the affected-row count that EF reports for this save, while 0 above means no
            // row matched.
            return SaveChanges();
        }

        public int Actualizar(string Codigo_INE, string MunicipioID, string ProvinciaID, string Nombre)
        {
            Municipio r = ObtenerPorID(Codigo_INE);
            if (r == null)
                return 0;

            // Codigo_INE is the key passed to Find and stays unchanged. The other fields overwrite
            // the tracked row, and SaveChanges writes the new values.
            r.MunicipioID = MunicipioID;
            r.ProvinciaID = ProvinciaID;
            r.Nombre = Nombre;

            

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

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the disposing path releases the context, and the flag makes any later calls
                // do nothing.
                if (disposing)
                    context.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

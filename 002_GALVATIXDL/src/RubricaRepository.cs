/*
 * Lists, inserts, updates and deletes Rubrica rows through one ReformasEntities context that the
 * repository holds until Dispose. Filtered reads run in the database and are materialized inside
 * try blocks. Writes change tracked entities and commit through SaveChanges, which rethrows errors
 * as a plain Exception carrying the MensajeError.Crear_mensaje text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.EntityClient;

namespace GALVATIX.DL
{
    public class RubricaRepository : IDisposable
    {
        private ReformasEntities context = new ReformasEntities();
        private bool disposedValue;

        public IEnumerable<Rubrica> GetRubricas(string Descripcion, string OrdenarPor)
        {
            IEnumerable<Rubrica> registros;

            // Null or blank text becomes empty, which matches every row; other text is trimmed and
            // compared ignoring case.
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();
            try
            {
                // Only the exact value "rubrica" orders by RubricaGastoID; any other value, null
                // included, orders by Descripcion.
                if (OrdenarPor == "rubrica")
                {
                    registros = context.Rubricas.Where(
                        r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty
                    ).OrderBy(r => r.RubricaGastoID).ToList();
                }
                else
                {
                    registros = context.Rubricas.Where(
                        r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == string.Empty
                    ).OrderBy(r => r.Descripcion).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
            return registros;
        }

        public IEnumerable<Rubrica> GetRubricas()
        {
            try
            {
                return context.Rubricas.OrderBy(r => r.Descripcion).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        /// <summary>
        /// Descripcion is stored as given, without the trimming the supplier repository applies.
        /// The key is set to 0, and the result is the SaveChanges count.
        /// </summary>
        public Int32 Insertar(string Descripcion)
        {
            var registro = new Rubrica();
            registro.RubricaGastoID = 0;
            registro.Descripcion = Descripcion;
            context.Rubricas.Add(registro);
            return SaveChanges();
        }

        public Rubrica ObtenerPorID(Int32 RubricaGastoID)
        {
            // Returns null when no row has that key; errors from Find are not wrapped.
            return context.Rubricas.Find(RubricaGastoID);
        }

        public Int32 Eliminar(Int32 RubricaGastoID)
        {
            Rubrica rubrica = ObtenerPorID(RubricaGastoID);
            if (rubrica == null) return 0;        //Si no exixte no hace nada

            // The delete is sent only by the SaveChanges call below.
            context.Rubricas.Remove(rubrica);
            return SaveChanges();
        }

        public Int32 Actualizar(Int32 RubricaGastoID, string Descripcion)
        {
            var actualizar = ObtenerPorID(RubricaGastoID);
            if (actualizar == null) return 0;        //Si no exixte no hace nada

            // A result of 0 means either that no row has that key or that the new Descripcion
            // equals the stored one, since no change is then written.
            actualizar.Descripcion = Descripcion;
            return SaveChanges();
        }

        public Int32 SaveChanges()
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

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.EntityClient;

namespace GALVATIX.DL
{
    /// <summary>
    /// Read-only list of provinces through its own context, which is released by Dispose.
    /// </summary>
    public class ProvinciaRepository : IDisposable
    {
        private ReformasEntities context = new ReformasEntities();
        private bool disposedValue;

        public IEnumerable<Provincia> GetProvincias()
        {
            try
            {
                // Sorted by Descripcion. ToList inside the try makes query errors surface as the
                // readable message.
                return context.Provincias.OrderBy(r => r.Descripcion).ToList();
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

/*
 * Loads VistaResultados rows whose Fecha lies between two dates, ordered by Signo, through a
 * context the repository holds until Dispose. Query failures are rethrown as a plain Exception
 * carrying the MensajeError.Crear_mensaje text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.EntityClient;

namespace GALVATIX.DL
{
    public class ResultadoRepositorio : IDisposable
    {
        private ReformasEntities context = new ReformasEntities();
        private bool disposedValue;

        public IEnumerable<VistaResultados> GetResultadosParaImprimir(DateTime desde, DateTime hasta)
        {        try
            {
                // Both bounds are inclusive, and if desde is later than hasta the list is empty.
                // If Fecha carries a time, a hasta at midnight leaves out the later rows of that
                // day.
                return context.VistaResultados.Where(r => r.Fecha>=desde && r.Fecha<=hasta).OrderBy(r => r.Signo).ToList();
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

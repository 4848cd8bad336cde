using System;

namespace GALVATIX.DL
{
    /// <summary>
    /// Builds the text that the repositories rethrow.
    /// </summary>
    public static class MensajeError
    {
        /// <summary>
        /// Entity Framework buries the real cause (a constraint, a missing row) in inner
        /// exceptions, so the text carries the message and those of every inner exception.
        /// </summary>
        public static string Crear_mensaje(Exception ex)
        {
            string mensaje = ex.Message;

            for (Exception interna = ex.InnerException; interna != null; interna = interna.InnerException)
            {
                mensaje = mensaje + " " + interna.Message;
            }

            return mensaje;
        }
    }
}

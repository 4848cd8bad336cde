/*
 * Reads and writes client rows through one Entity Framework context that each instance creates and
 * keeps until Dispose. The query methods run their query with ToList inside a try, so database
 * errors come out as a plain Exception whose text is built by MensajeError.Crear_mensaje.
 * Insertar, Actualizar and Eliminar change entities tracked by that same context and then call
 * SaveChanges, which returns the affected row count. Actualizar and Eliminar first look the client
 * up with ObtenerPorID and return 0 when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GALVATIX.DL
{
    /// <summary>
    /// All methods share one context, so an entity read by ObtenerPorID stays tracked and a later
    /// SaveChanges persists its edits.
    /// </summary>
    public class ClienteRepository : IDisposable
    {
        //instancia del contexto de entidades
        private ReformasEntities context = new ReformasEntities();

        //Atributo para controlar las llamdas dobles de Dispose()
        private bool disposedValue = false;

        /// <summary>
        /// Filters by a case-insensitive substring of Denominacion and sorts by the column named in
        /// OrdenarPor. For example, "  ana " becomes "ana", which matches "MARIANA SL" because both
        /// sides are upper-cased.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Cliente> GetClientes(string Denominacion, string OrdenarPor)
        {

            try
            {

                System.Data.Entity.DbSet<Cliente> entidades = context.Set<Cliente>();

                // Null or whitespace-only input becomes the empty string, which the "||
                // Denominacion == string.Empty" branch turns into a match-all filter.
                Denominacion = Denominacion == null || Denominacion.Trim() == string.Empty ? string.Empty : Denominacion.Trim();

                IEnumerable<Cliente> result = null;

                // Only the exact keys "clienteID", "activo" and "nif" pick another sort; any other
                // value, null included, sorts by Denominacion.
                if (OrdenarPor == "clienteID")
                    result = entidades.Where(r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty)
                                               .OrderBy(r => r.ClienteID).ToList();
                else if (OrdenarPor == "activo")
                    result = entidades.Where(r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty)
                                               .OrderBy(r => r.Activo).ToList();
                else if (OrdenarPor == "nif")
                    result = entidades.Where(r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty)
                                               .OrderBy(r => r.NIF).ToList();
                else
                    result = entidades.Where(r => r.Denominacion.ToUpper().Contains(Denominacion.ToUpper()) || Denominacion == string.Empty)
                                               .OrderBy(r => r.Denominacion).ToList();

                // The query has already run through ToList, so a database failure is raised inside
                // this try and is wrapped below.
                return result;

            }
            catch (Exception exc)
            {
                // The caller gets a plain Exception whose message MensajeError.Crear_mensaje
                // builds from the caught one.
                throw new Exception(MensajeError.Crear_mensaje(exc));
            }

        }

        ///<summary>Devuelve la lista completa de los clientes ordenados por el campo Denominacion</summary>         
        public System.Collections.Generic.IEnumerable<Cliente> GetClientes()
        {

            try
            {


                return context.Clientes.OrderBy(r => r.Denominacion).ToList();

            }

            catch (Exception exc)
            {

                throw new Exception(MensajeError.Crear_mensaje(exc));

            }

        }

        public System.Collections.Generic.IEnumerable<Cliente> GetClientesActivos()
        {

            try
            {

                // Only clients with Activo set are returned, in the same Denominacion order as
                // GetClientes().
                return context.Clientes.Where(r => r.Activo).OrderBy(r => r.Denominacion).ToList();

            }

            catch (Exception exc)
            {

                throw new Exception(MensajeError.Crear_mensaje(exc));

            }

        }

        ///<summary>Devuelve la lista completa de los clientes para listarlo en el reporte</summary>         
        public System.Collections.Generic.IEnumerable<VistaClientes> GetClientesParaReporte()
        {

            try
            {


                // Rows come back in whatever order the VistaClientes set yields them, since no
                // OrderBy is applied.
                return context.VistaClientes.ToList();

            }

            catch (Exception exc)
            {

                throw new Exception(MensajeError.Crear_mensaje(exc));

            }

        }


        /// <summary>
        /// Builds a new Cliente from the arguments, adds it to the context and saves it, returning
        /// the SaveChanges row count. NIF and Denominacion must not be null, because ToUpper and
        /// Trim run on them outside any try; the other strings are stored as given.
        /// </summary>
        public int Insertar(string NIF, string Denominacion, bool Activo, bool PersonaFisica, string Direccion, string Codigo_INE, string Codigo_postal
            , string TelefonoFijo, string TelefonoMovil, string CorreoElectronico, string IBAN, string Observaciones, int DescuentoHabitual)
        {

            Cliente oCliente = new Cliente();

            oCliente.ClienteID = 0; //Para que sea un nuevo cliente
            oCliente.NIF = NIF.ToUpper();
            oCliente.Denominacion = Denominacion.Trim();
            oCliente.Activo = Activo;
            oCliente.PersonaFisica = PersonaFisica;
            oCliente.Direccion = Direccion;
            oCliente.Codigo_INE = Codigo_INE;
            oCliente.Codigo_postal = Codigo_postal;
            oCliente.TelefonoFijo = TelefonoFijo;
            oCliente.TelefonoMovil = TelefonoMovil;
            oCliente.CorreoElectronico = CorreoElectronico;
            oCliente.IBAN = IBAN;
            oCliente.Observaciones = Observaciones;
            oCliente.DescuentoHabitual = DescuentoHabitual;

            context.Clientes.Add(oCliente);

            return SaveChanges();

        }


        public Cliente ObtenerPorID(int ClienteID)
        {

            // Find returns an entity this context already tracks if there is one, otherwise it
            // queries the database; an unknown ID yields null.
            return context.Clientes.Find(ClienteID);

        }


        public int Eliminar(int ClienteID)
        {

            Cliente oCliente = ObtenerPorID(ClienteID);

            // An unknown ID returns 0, the same value as a save that changed nothing, so callers
            // cannot tell the two cases apart.
            if (oCliente == null)
                return 0;

            context.Clientes.Remove(oCliente);

            return SaveChanges();

        }

        /// <summary>
        /// Edits the tracked entity in place, and change tracking turns the assignments into an
        /// UPDATE on SaveChanges. As in Insertar, NIF and Denominacion must not be null.
        /// </summary>
        public int Actualizar(string NIF, int ClienteID, string Denominacion, bool Activo, bool PersonaFisica, string Direccion, string Codigo_INE, string Codigo_postal
                    , string TelefonoFijo, string TelefonoMovil, string CorreoElectronico, string IBAN, string Observaciones, int DescuentoHabitual)
        {

            Cliente oCliente = ObtenerPorID(ClienteID);

            if (oCliente == null)
                return 0;

            oCliente.NIF = NIF.ToUpper();
            oCliente.Denominacion = Denominacion.Trim();
            oCliente.Activo = Activo;
            oCliente.PersonaFisica = PersonaFisica;
            oCliente.Direccion = Direccion;
            oCliente.Codigo_INE = Codigo_INE;
            oCliente.Codigo_postal = Codigo_postal;
            oCliente.TelefonoFijo = TelefonoFijo;
            oCliente.TelefonoMovil = TelefonoMovil;
            oCliente.CorreoElectronico = CorreoElectronico;
            oCliente.IBAN = IBAN;
            oCliente.Observaciones = Observaciones;
            oCliente.DescuentoHabitual = DescuentoHabitual;

            return SaveChanges();

        }

        ///<summary>Nos devuelve cuántas filas se han visto afectadas con el save.changes.</summary>  
        public int SaveChanges()
        {
            try
            {

                // Saves every pending change in the shared context, not only the changes made by
                // the method that called it.
                return context.SaveChanges();

            }

            catch (Exception c)
            {

                throw new Exception(MensajeError.Crear_mensaje(c));

            }

        }




        /// <summary>
        /// para que se posibilite la llamada: using(var r = new ClienteRepository()) y que cuando acabe el using se cierre la conexion con la base de datos automaticamente
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A repeated call skips this block, so the context is disposed only once.
            if (!this.disposedValue)
            {
                if (disposing)
                {

                    context.Dispose();

                }

            }

            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once the context has been
            // released.
            GC.SuppressFinalize(this);
        }

    }
}

/*
 * Reads and updates the DatoPropio record as a single row, through an Entity Framework context
 * that each instance owns until Dispose. ObtenerUnico loads the record together with its Municipio
 * and that municipality's Provincia. Actualizar overwrites the fields of that tracked entity and
 * saves through SaveChanges, which wraps database errors in a plain Exception with
 * MensajeError.Crear_mensaje text. GetDatosPropiosParaReporte reads the VistaDatosPropios set
 * unsorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALVATIX.DL
{
    public class DatoPropioRepository : IDisposable
    {
        //instancia del contexto de entidades
        private ReformasEntities context = new ReformasEntities();

        //Atributo para controlar las llamdas dobles de Dispose()
        private bool disposedValue = false;


        public DatoPropio ObtenerUnico()
        {

            // Include loads the Municipio and Municipio.Provincia navigations in the same query.
            // ToList reads every DatoPropio row and First takes the first one, throwing
            // InvalidOperationException when the table is empty.
            return context.Set<DatoPropio>().Include("Municipio").Include("Municipio.Provincia").ToList().First();

        }

        public System.Collections.Generic.IEnumerable<VistaDatosPropios> GetDatosPropiosParaReporte()
        {

            try
            {


                return context.VistaDatosPropios.ToList();

            }

            catch (Exception exc)
            {

                throw new Exception(MensajeError.Crear_mensaje(exc));

            }

        }


        /// <summary>
        /// Copies the arguments onto the record returned by ObtenerUnico and returns the
        /// SaveChanges row count. NIF must not be null, because ToUpper is called on it.
        /// </summary>
        public int Actualizar(string NIF, string Responsable, string Denominacion, string Domicilio, string Codigo_INE, string Codigo_postal, string AliasTelefonoUno
                ,string TelefonoUno, string AliasTelefonoDos, string TelefonoDos, string AliasTelefonoTres, string TelefonoTres
                , string CorreoElectronico, string Web, string DomicilioEntidadBancaria, string IBAN, int MesesCambioContraseña, int IVA, int ID)
        {

            DatoPropio oDatoPropio = ObtenerUnico();
                        
            if (oDatoPropio == null)
                return 0;

            oDatoPropio.NIF = NIF.ToUpper();
            oDatoPropio.Responsable = Responsable;
            oDatoPropio.Denominacion = Denominacion;
            oDatoPropio.Domicilio = Domicilio;
            oDatoPropio.Codigo_INE = Codigo_INE;
            oDatoPropio.Codigo_postal = Codigo_postal;
            oDatoPropio.AliasTelefonoUno = AliasTelefonoUno;
            oDatoPropio.TelefonoUno = TelefonoUno;
            oDatoPropio.AliasTelefonoDos = AliasTelefonoDos;
            oDatoPropio.TelefonoDos = TelefonoDos;
            oDatoPropio.AliasTelefonoTres = AliasTelefonoTres;
            oDatoPropio.TelefonoTres = TelefonoTres;
            oDatoPropio.CorreoElectronico = CorreoElectronico;
            oDatoPropio.Web = Web;            
            oDatoPropio.DomicilioEntidadBancaria = DomicilioEntidadBancaria;
            // Unlike NIF, a null IBAN is accepted and stored as null; any other value is
            // upper-cased.
            oDatoPropio.IBAN = IBAN == null ? IBAN : IBAN.ToUpper();

            oDatoPropio.MesesCambioContraseña = MesesCambioContraseña;

            oDatoPropio.IVA = IVA;

            return SaveChanges();

        }

        ///<summary>Nos devuelve cuántas filas se han visto afectadas con el save.changes.</summary>  
        public int SaveChanges()
        {
            try
            {

                // Commits the edits on the entity tracked since ObtenerUnico, and returns 0 when
                // nothing has changed.
                return context.SaveChanges();

            }

            catch (Exception c)
            {

                throw new Exception(MensajeError.Crear_mensaje(c));

            }

        }


        /// <summary>
        /// para que se posibilite la llamada: using(var r = new DatoPropioRepository()) y que cuando acabe el using se cierre la conexion con la base de datos automaticamente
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
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Reads and writes Presupuesto records through a single ReformasEntities context that the instance
 * creates and keeps until Dispose. The list methods trim the description filter, match it
 * case-insensitively, sort by a key chosen from a fixed set of strings, and some of them also
 * filter on the Aceptado and Facturado flags. Entities returned by ObtenerPorID or the Include
 * queries stay tracked by the shared context, so changing their properties and then calling
 * SaveChanges writes them back. Actualizar and RecalcularTotal save their edits first and then
 * call Recalcular, which recomputes Importe and Beneficio from the loaded lines and saves again.
 * Most query failures and every SaveChanges failure come back as a new Exception whose message is
 * built by MensajeError.Crear_mensaje.
 */
using System;

using System.Linq;

using System.Collections.Generic;



namespace GALVATIX.DL

{

    

    /// <summary>
    /// Every operation depends on the context field, and Dispose releases that context, so the
    /// repository belongs in a using block or must be disposed by its owner.
    /// </summary>
    public class PresupuestoRepository: IDisposable

    {

        #region Constructor

        /// <summary>
        /// Does nothing itself; the context is created by the field initializer when the instance
        /// is built.
        /// </summary>
        public PresupuestoRepository()

        {

            



        }



        #endregion Constructor



        #region definición de miembros

        /// <summary>
        /// One context is shared by every method of the instance, so an entity loaded by one call
        /// is the same tracked object that a later SaveChanges writes.
        /// </summary>
        private ReformasEntities context = new ReformasEntities();

        #endregion



        #region Operaciones 

     

        /// <summary>

        /// Obtiene todos los Presupuestos

        /// </summary>

        /// <param name="Descripcion">Filtro aplicado por descripción</param>

        /// <param name="OrdenarPor">OrdenarPor por descripción</param>

        /// <returns></returns>

        public IEnumerable<Presupuesto> GetPresupuestos(string Descripcion, string OrdenarPor)

        {

            



            // A null or all-blank filter becomes String.Empty, which the Where clauses below treat
            // as "match every record"; for example "  baño " becomes "baño" and matches a
            // description such as "Reforma BAÑO".
            Descripcion = (Descripcion == null || Descripcion.Trim() == String.Empty) ? String.Empty : Descripcion.Trim();



            // Each branch ends in ToList, so the query runs inside this try, and a database error
            // is wrapped here rather than surfacing later when the caller enumerates.
            try

            {



                //cojo los registros

                var queryBase = context.Set<Presupuesto>();



                //aplicar filtro por descripción y

                //los  ordeno

                if (OrdenarPor == "presupuestoID")

                    return queryBase.Include("Cliente")

                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)

                                .OrderBy( ( Presupuesto r ) => r.PresupuestoID )

                                .ToList();

                else if (OrdenarPor == "fechaCreacion")

                    return queryBase.Include("Cliente")

                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)

                                .OrderBy(( Presupuesto r ) => r.FechaCreacion)

                                .ToList();

                else if (OrdenarPor == "cliente")

                    return queryBase.Include("Cliente")

                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)

                                .OrderBy(( Presupuesto r ) =>  r.Cliente.Denominacion)

                                .ToList();


                                          

                else if (OrdenarPor == "aceptado")
                {
                    // The sort keys are compared as exact, case-sensitive strings; here false
                    // sorts before true, and any unmatched key, null included, falls through to
                    // ordering by Descripcion.
                    return queryBase.Include("Cliente")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Aceptado)
                                .ToList();
                }


                    //por defecto será por descripción

                return queryBase.Include("Cliente")

                            .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)

                            .OrderBy( (Presupuesto r) => r.Descripcion)

                            .ToList();



            }

            catch (Exception ex)

            {

                // The caller receives a new Exception whose message is built from the caught one
                // by MensajeError.Crear_mensaje; the caught exception itself is not attached.
                throw new Exception(MensajeError.Crear_mensaje(ex));

            }





        }





        /// <summary>
        /// Works like GetPresupuestos with the same sort keys, but also loads LineasPresupuestos
        /// and returns only records whose Aceptado is false.
        /// </summary>
        public IEnumerable<Presupuesto> GetPresupuestosSinAceptarConLineas(string Descripcion, string OrdenarPor)

        {





            // Same normalisation as in GetPresupuestos: null or blank input matches every
            // description.
            Descripcion = (Descripcion == null || Descripcion.Trim() == String.Empty) ? String.Empty : Descripcion.Trim();



            try

            {



                //cojo los registros

                var queryBase = context.Set<Presupuesto>();



                //aplicar filtro por descripción y

                //los  ordeno

                if (OrdenarPor == "presupuestoID")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy( ( Presupuesto r ) => r.PresupuestoID ).Where(r => r.Aceptado == false)
                                .ToList();
                else if (OrdenarPor == "fechaCreacion")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.FechaCreacion).Where(r => r.Aceptado == false)
                                .ToList();
                else if (OrdenarPor == "cliente")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Cliente.Denominacion).Where(r => r.Aceptado == false)
                                .ToList();



                else if (OrdenarPor == "aceptado")
                {
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Aceptado).Where(r => r.Aceptado == false)
                                .ToList();
                }



                //por defecto será por descripción

                return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy( (Presupuesto r) => r.Descripcion).Where( r => r.Aceptado == false)
                                .ToList();



            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }





        }

        /// <summary>
        /// Same filter and sort keys, but keeps records whose Facturado is false whatever their
        /// Aceptado value, so the "aceptado" key here lists unaccepted ones before accepted ones.
        /// </summary>
        public IEnumerable<Presupuesto> GetPresupuestosSinFacturarConLineas(string Descripcion, string OrdenarPor)

        {





            Descripcion = (Descripcion == null || Descripcion.Trim() == String.Empty) ? String.Empty : Descripcion.Trim();



            try

            {



                //cojo los registros

                var queryBase = context.Set<Presupuesto>();



                //aplicar filtro por descripción y

                //los  ordeno

                if (OrdenarPor == "presupuestoID")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy( ( Presupuesto r ) => r.PresupuestoID ).Where(r => r.Facturado == false)
                                .ToList();
                else if (OrdenarPor == "fechaCreacion")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.FechaCreacion).Where(r => r.Facturado == false)
                                .ToList();
                else if (OrdenarPor == "cliente")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Cliente.Denominacion).Where(r => r.Facturado == false)
                                .ToList();



                else if (OrdenarPor == "aceptado")
                {
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Aceptado).Where(r => r.Facturado == false)
                                .ToList();
                }



                //por defecto será por descripción

                return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy( (Presupuesto r) => r.Descripcion).Where( r => r.Facturado == false)
                                .ToList();



            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }





        }

        /// <summary>
        /// Keeps only records that are both accepted and not yet billed, with the same description
        /// filter, sort keys and included lines.
        /// </summary>
        public IEnumerable<Presupuesto> GetPresupuestosAceptadosSinFacturarConLineas(string Descripcion, string OrdenarPor)

        {





            Descripcion = (Descripcion == null || Descripcion.Trim() == String.Empty) ? String.Empty : Descripcion.Trim();



            try

            {



                //cojo los registros

                var queryBase = context.Set<Presupuesto>();



                //aplicar filtro por descripción y

                //los  ordeno

                if (OrdenarPor == "presupuestoID")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy( ( Presupuesto r ) => r.PresupuestoID ).Where(r =>  (r.Aceptado == true &&  r.Facturado == false))
                                .ToList();
                else if (OrdenarPor == "fechaCreacion")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.FechaCreacion).Where(r => (r.Aceptado == true && r.Facturado == false))
                                .ToList();
                else if (OrdenarPor == "cliente")
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Cliente.Denominacion).Where(r => (r.Aceptado == true && r.Facturado == false))
                                .ToList();



                else if (OrdenarPor == "aceptado")
                {
                    return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy(( Presupuesto r ) => r.Aceptado).Where(r => (r.Aceptado == true && r.Facturado == false))
                                .ToList();
                }



                //por defecto será por descripción

                return queryBase.Include("Cliente").Include("LineasPresupuestos")
                                .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) || Descripcion == String.Empty)
                                .OrderBy((Presupuesto r) => r.Descripcion).Where(r => (r.Aceptado == true && r.Facturado == false))
                                .ToList();



            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }





        }


        /// <summary>

        /// Obtener un presupuesto y sus objetos dependientes asociados

        /// </summary>

        /// <param name="PresupuestoID">ID</param>

        /// <returns></returns>

        public IEnumerable<Presupuesto> GetUnPresupuestoSinAceptarConLineas(int PresupuestoID)

        {

            // No Aceptado filter is applied: the result holds the record with this PresupuestoID
            // whatever its flags, or is empty when there is none, with Cliente and
            // LineasPresupuestos loaded. Recalcular, Reordenar and RecalcularTotal load their
            // record through this method.
            try

            {



                //cojo los registros

                var queryBase = context.Set<Presupuesto>();

                //y aplico un join con las tablas dependientes

                return queryBase.Include("Cliente").Include("LineasPresupuestos").Where(r => r.PresupuestoID == PresupuestoID).ToList();



            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }

        }


        /// <summary>

        /// Obtener los datos de un presupuesto para imprimir

        /// </summary>

        /// <param name="PresupuestoID">ID</param>

        /// <returns></returns>

        public IEnumerable<VistaPresupuestos> GetUnPresupuestosParaImprimir(int PresupuestoID)

        {

            // Reads the VistaPresupuestos rows whose PresupuestoID matches and returns them all as
            // a list, empty when none match.
            try

            {

                return context.VistaPresupuestos.Where(r => r.PresupuestoID == PresupuestoID).ToList();



            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }

        }
        /// <summary>
        /// Unlike the filtered overload, it applies no description filter and does not Include
        /// Cliente.
        /// </summary>
        public IEnumerable<Presupuesto> GetPresupuestos()

        {

            try

            {

                return context.Presupuestos

                            .OrderBy(( Presupuesto r ) => r.Descripcion)

                            .ToList();

            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }

        }

        /// <summary>
        /// Returns every VistaPresupuestos row with no filter and no ordering applied.
        /// </summary>
        public IEnumerable<VistaPresupuestos> GetPresupuestosParaReporte()

        {

            try

            {

                return context.VistaPresupuestos

                            .ToList();

            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }

        }


        /// <summary>

        /// Inserta un nuevo presupuesto

        /// </summary>

        /// <returns>número de afectaciones a base de datos</returns>

        public int Insertar(int ClienteID, DateTime FechaCreacion, DateTime ValidoHasta, string Descripcion, string ObservacionesCliente, string ObservacionesInternas, int DescuentoAplicado)

        {



            // Aceptado, Facturado, Importe and Beneficio are not set here, so they keep whatever
            // values a new Presupuesto starts with; Recalcular is not called.
            var p = new Presupuesto();



            // PresupuestoID is set to 0 on the new entity before Add.
            p.PresupuestoID = 0;


            p.ClienteID = ClienteID;

            p.FechaCreacion = FechaCreacion;

            p.ValidoHasta = ValidoHasta;

            // Trim runs outside any try, so a null Descripcion throws NullReferenceException
            // directly instead of the wrapped Exception.
            p.Descripcion = Descripcion.Trim();

            p.ObservacionesCliente = ObservacionesCliente;

            p.ObservacionesInternas = ObservacionesInternas;

            p.DescuentoAplicado = DescuentoAplicado;





            context.Presupuestos.Add(p);



            // Returns the count reported by SaveChanges; a failed save comes back as the wrapped
            // Exception.
            return SaveChanges();





        }


        /// <summary>

        /// Obtiene un presupuesto a través de su ID

        /// </summary>

        /// <param name="PresupuestoID">ID del presupuesto</param>

        /// <returns>El presupuesto encotrado</returns>

        public Presupuesto ObtenerPorID(int PresupuestoID)

        {



            // Find returns the tracked entity, or null when no record has this key; it is not
            // wrapped in a try, so its exceptions reach the caller unchanged.
            return context.Presupuestos.Find(PresupuestoID);





        }



        /// <summary>

        /// Elimina un presupuesto

        /// </summary>

        /// <param name="PresupuestoID">Id del presupuesto a eliminar</param>

        /// <returns>número de registros que se han afectado (será siempre 1, ya que el ID es único, o 0 en caso de que no se encuentre el registro</returns>

        public int Eliminar(int PresupuestoID)

        {



            // The null result of ObtenerPorID is the only "not found" signal and maps to the 0
            // returned below.
            var p = ObtenerPorID(PresupuestoID);



            if (p != null)

            {

                // Remove only marks the entity for deletion; nothing reaches the database until
                // the following SaveChanges.
                context.Presupuestos.Remove(p);

                return SaveChanges();



            }



            return 0;



        }



        /// <summary>

        /// Actualiza un presupuesto

        /// </summary>

        /// <param name="PresupuestoID">Id del presupuesto a actualizar</param>

        /// <param name="ClienteID">cliente del presupuesto</param>

        /// <param name="FechaCreacion">Fecha del presupuesto</param>

        /// <param name="ValidoHasta">Tiwempo de vigencia del presupuesto</param>

        /// <param name="ObservacionesCliente">Observaciones para el cliente</param>

        /// <param name="Descripcion">Descripción del presupuesto</param>

        /// <param name="ObservacionesInternas">observaciones internas del presupuesto</param>



        /// <returns>número de registros afectados (siempre será 1, ya que el ID es único, o que son 0 en caso de no encontrar el resgistro</returns>

        public int Actualizar(int PresupuestoID, int ClienteID, DateTime FechaCreacion, DateTime ValidoHasta, string Descripcion, string ObservacionesCliente, string ObservacionesInternas, int DescuentoAplicado)

        {



            // Updates the tracked entity in place; when the ID is unknown nothing is changed and 0
            // is returned.
            var p = ObtenerPorID(PresupuestoID);



            if (p != null)

            {

   

                p.ClienteID = ClienteID;

                p.FechaCreacion = FechaCreacion;

                p.ValidoHasta = ValidoHasta;

                // As in Insertar, a null Descripcion throws NullReferenceException here.
                p.Descripcion = Descripcion.Trim();

                p.ObservacionesCliente = ObservacionesCliente;

                p.ObservacionesInternas = ObservacionesInternas;

                // A new discount reaches Importe and Beneficio through Recalcular after the save.
                p.DescuentoAplicado = DescuentoAplicado;



                // The edits are saved before Recalcular runs, and the count returned to the caller
                // is from this save only, not from the save that Recalcular performs afterwards.
                int registros = SaveChanges();

                Recalcular(PresupuestoID);

                return registros;

            }



            return 0;

        }



        /// <summary>

        /// guarda los cambios en base de datos

        /// </summary>

        /// <returns>el número de registros afectados</returns>

        public int SaveChanges()

        {

            // Callers in this class rely on this method so that every save failure reaches them as
            // the same wrapped Exception type.
            try

            {

                return context.SaveChanges();

            }

            catch (Exception ex)

            {

                throw new Exception(MensajeError.Crear_mensaje(ex));

            }



        }



        /// <summary>

        /// recalcular los totales del presupuesto

        /// </summary>

        /// <param name="PresupuestoID"></param>

        public void Recalcular(int PresupuestoID)

        {

            // First throws InvalidOperationException, unwrapped, when no record has this ID;
            // RecalcularTotal checks for null before calling.
            var p = GetUnPresupuestoSinAceptarConLineas(PresupuestoID).First();



            decimal beneficio = 0;

            decimal importeTotal = 0;

            decimal costeTotal = 0;

            decimal descuentoTotal = 0;



            foreach (var l in p.LineasPresupuestos)

            {



                importeTotal = importeTotal + (l.Cantidad * l.Precio);

                costeTotal = costeTotal + (l.Cantidad * l.Coste);

            }



            // Only a positive percentage is applied; zero or a negative DescuentoAplicado leaves
            // the discount at 0.
            if (p.DescuentoAplicado > 0)  //calculo el descuento aplicado

            {

                // With the example above and DescuentoAplicado 10, the discount is 200 × 10 / 100
                // = 20, computed in decimal.
                descuentoTotal = importeTotal * p.DescuentoAplicado / 100;



            }



            // Continuing the example, beneficio is 200 − 20 − 120 = 60, and Importe below becomes
            // 180.
            beneficio = importeTotal - descuentoTotal - costeTotal;



            //acutalizo el valor

            p.Importe = importeTotal - descuentoTotal;

            // The count returned by the following save is discarded, so callers cannot tell how
            // many rows it wrote.
            p.Beneficio = beneficio;



            //guardo los cambios

            SaveChanges();





        }



        /// <summary>

        /// Vueleve a numerar el orden de las líneas

        /// </summary>

        /// <param name="PresupuestoID">El ID del presupuesto</param>

        public void Reordenar(int PresupuestoID)

        {

            // Throws InvalidOperationException through First when no record has this ID.
            var p = GetUnPresupuestoSinAceptarConLineas(PresupuestoID).First();

            // New Orden values are 10, 20, 30 …, which leaves gaps between them.
            int orden = 10;



            // Each line is first shifted down by 1000000, which keeps their relative order. Orden
            // values below 1000000 become negative, so after this save they cannot equal the
            // positive values written in the second pass.
            foreach (var l in p.LineasPresupuestos.OrderBy( ( LineaPresupuesto r ) => r.Orden ))

            {

                l.Orden = l.Orden - 1000000;



            }



            // This intermediate save puts the shifted values in the database before the final
            // numbers are assigned.
            SaveChanges();



            // OrderBy sorts all lines when the loop starts, so changing Orden inside the loop does
            // not change the visit order; for example, 5, 30, 12 become 10, 30, 20.
            foreach (var l in p.LineasPresupuestos.OrderBy( ( LineaPresupuesto r ) => r.Orden ))

            {

                l.Orden = orden;

                orden = orden + 10;

            }





            SaveChanges();

        }

        /// <summary>
        /// Acepta un presupuesto
        /// </summary>
        /// <param name="PresupuestoID">El ID del presupuesto</param>
        /// <returns>Número de registros afectados</returns>
        public int AceptarPresupuesto(int PresupuestoID)
        {
            // Setting the flag is not conditioned on the current Aceptado or Facturado values, so
            // an already accepted record goes through the same path.
            var p = ObtenerPorID(PresupuestoID);
            if (p == null)
            {
                // A missing record is reported with a plain Exception here instead of a 0 return
                // as in Eliminar and Actualizar.
                throw new Exception("Presupuesto no encontrado");
            }

            p.Aceptado = true;
            return SaveChanges();
        }
        /// <summary>
        /// Mirrors AceptarPresupuesto: it throws when the ID is unknown, otherwise sets Facturado
        /// to true and returns the save count.
        /// </summary>
        public int MarcarComoFacturado(int PresupuestoID)
        {
            var p = ObtenerPorID(PresupuestoID);
            if (p == null)
            {
                throw new Exception("Presupuesto no encontrado");
            }

            p.Facturado = true;
            return SaveChanges();
        }

        /// <summary>
        /// Replaces each line's Precio and Coste with the current values of its product, then
        /// recomputes the record's totals.
        /// </summary>
        public void RecalcularTotal(int PresupuestoID)
        {
            //recarlcular el total
            var p = GetUnPresupuestoSinAceptarConLineas(PresupuestoID).FirstOrDefault();
            // FirstOrDefault plus this check gives a clear exception for an unknown ID before any
            // line is touched.
            if (p == null)
            {
                throw new Exception("Presupuesto no encontrado");
            }

            foreach (var l in p.LineasPresupuestos)
            {
                // A separate ProductoRepository is created for each line; a null result makes the
                // next line throw NullReferenceException.
                var productoBase = new ProductoRepository().ObtenerPorID((int)l.ProductoID);

                l.Precio = productoBase.Precio;
                l.Coste = productoBase.Coste;
            }

            // The copied prices must be saved before Recalcular runs, because Recalcular reads
            // Precio and Coste from the lines it loads.
            SaveChanges();
            Recalcular(PresupuestoID);

        }
        #region Dispose

        /// <summary>
        /// Follows the standard dispose pattern; only the disposing path frees the context, and a
        /// call with false does nothing beyond setting the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless, because the context is disposed only
            // on the first call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    context.Dispose();
                }

            }
            disposedValue = true;
        }
        /// <summary>
        /// Public entry point that disposes the context and then asks the runtime not to run a
        /// finalizer for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            


            GC.SuppressFinalize(this);
        }
        #endregion Dispose


        #endregion Operaciones

        #region metodos privados

        private bool disposedValue = false;// Para detectar llamadas redundantes
        #endregion metodos privados



    }



}

/*
 * Reads and writes Factura records through one Entity Framework context held for the repository's
 * lifetime. The four filtered list methods clean up the Descripcion filter, restrict rows by
 * emission or payment state, load Cliente and sometimes LineasFactura, and sort by one of a fixed
 * set of OrdenarPor keys. Read failures are rethrown as a plain Exception carrying the text from
 * MensajeError.Crear_mensaje. Write methods change tracked entities and commit through
 * SaveChanges, which returns the affected row count. GenerarFacturaDesdePresupuesto creates an
 * unemitted invoice with zero amounts and number, Recalcular derives the amounts from its lines,
 * and Emitir later sets the date, the year and a yearly sequence number.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace GALVATIX.DL
{
    /// <summary>
    /// Must be disposed to release the context. Every public method shares that one context, so
    /// entities they return stay tracked, and later SaveChanges calls persist any edits made to
    /// them.
    /// </summary>
    public class FacturaRepository : IDisposable
    {
        private bool disposedValue;
        /// <summary>
        /// One context per repository instance. It is created with the object and released in
        /// Dispose(bool), and every entity loaded here is tracked by it until then.
        /// </summary>
        private ReformasEntities context = new ReformasEntities();

        /// <summary>
        /// Returns every invoice whose description contains the filter, ignoring case, with Cliente
        /// loaded. OrdenarPor is compared case-sensitively against fixed keys, so null, "FacturaID"
        /// or any other unmatched value falls through to sorting by Descripcion. Example: the
        /// filter "  obra " becomes "obra" and matches "Reforma OBRA baño".
        /// </summary>
        public IEnumerable<Factura> GetFacturas(string Descripcion, string OrdenarPor)
        {
            IEnumerable<Factura> resultado;
            // Null, empty or whitespace-only filters become string.Empty. The "|| Descripcion ==
            // string.Empty" clause in each query then matches every row; any other filter has its
            // surrounding spaces removed before matching.
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();

            try
            {
                // The query is only composed here. Nothing runs until ToList, so each branch below
                // sends a single query and returns a materialised list.
                var query = context.Set<Factura>();

                if (OrdenarPor == "facturaID")
                {
                    // Upper-casing both sides makes the containment test case-insensitive.
                    resultado = query.Include("Cliente").Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FacturaID)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "cliente")
                {
                    // The sort follows the Cliente navigation property, so invoices are ordered by
                    // the customer's Denominacion rather than by ClienteID.
                    resultado = query.Include("Cliente").Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Cliente.Denominacion)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "fechaEmision")
                {
                    resultado = query.Include("Cliente").Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FechaEmision)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "emitida")
                {
                    resultado = query.Include("Cliente").Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Emitida)
                        .ToList();

                    return resultado;
                }


                // Si no se ha ordenado por ningún campo específico, se ordena por Descripción
                resultado = query.Include("Cliente").Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                       Descripcion == string.Empty)
                    .OrderBy(r => r.Descripcion)
                    .ToList();
            }

            catch (Exception ex)
            {
                // The original exception is not attached as InnerException. Callers receive only
                // the message built by MensajeError.Crear_mensaje.
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }

            return resultado;
        }

        /// <summary>
        /// Uses the same filter and sort keys as GetFacturas, limited to emitted invoices whose
        /// paid amount differs from the total. Example: a total of 121 with 100 paid is listed, and
        /// a total of 121 with 121 paid is not.
        /// </summary>
        public IEnumerable<Factura> GetFacturasEmitidasPendientesDePago(string Descripcion, string OrdenarPor)
        {
            IEnumerable<Factura> resultado;
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();

            try
            {
                var query = context.Set<Factura>();

                if (OrdenarPor == "facturaID")
                {
                    // The state condition and the description filter are separate Where calls, and
                    // both must hold for a row to be returned.
                    resultado = query.Include("Cliente").Where(r => r.Emitida && r.ImporteTotal != r.ImportePagado)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FacturaID)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "cliente")
                {
                    resultado = query.Include("Cliente").Where(r => r.Emitida && r.ImporteTotal != r.ImportePagado)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Cliente.Denominacion)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "fechaEmision")
                {
                    resultado = query.Include("Cliente").Where(r => r.Emitida && r.ImporteTotal != r.ImportePagado)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FechaEmision)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "emitida")
                {
                    resultado = query.Include("Cliente").Where(r => r.Emitida && r.ImporteTotal != r.ImportePagado)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Emitida)
                        .ToList();

                    return resultado;
                }


                // Si no se ha ordenado por ningún campo específico, se ordena por Descripción
                resultado = query.Include("Cliente").Where(r => r.Emitida && r.ImporteTotal != r.ImportePagado)
                    .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                       Descripcion == string.Empty)
                    .OrderBy(r => r.Descripcion)
                    .ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }

            return resultado;
        }

        /// <summary>
        /// Lists unemitted invoices with Cliente and LineasFactura loaded, so each returned
        /// invoice's lines come back with the same query.
        /// </summary>
        public IEnumerable<Factura> GetFacturasSinEmitirConLineas(string Descripcion, string OrdenarPor)
        {
            IEnumerable<Factura> resultado;
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();

            try
            {
                var query = context.Set<Factura>();

                if (OrdenarPor == "facturaID")
                {
                    // Only the Emitida flag selects these rows; having no lines does not exclude
                    // an invoice.
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => !r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FacturaID)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "cliente")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => !r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Cliente.Denominacion)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "fechaEmision")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => !r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FechaEmision)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "emitida")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => !r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Emitida)
                        .ToList();

                    return resultado;
                }


                // Si no se ha ordenado por ningún campo específico, se ordena por Descripción
                resultado = query.Include("Cliente").Include("LineasFactura").Where(r => !r.Emitida)
                    .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                       Descripcion == string.Empty)
                    .OrderBy(r => r.Descripcion)
                    .ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }

            return resultado;
        }

        /// <summary>
        /// Counterpart of GetFacturasSinEmitirConLineas for emitted invoices, with the same filter,
        /// sort keys and includes.
        /// </summary>
        public IEnumerable<Factura> GetFacturasEmitidasConLineas(string Descripcion, string OrdenarPor)
        {
            IEnumerable<Factura> resultado;
            Descripcion = Descripcion == null || Descripcion.Trim() == string.Empty ? string.Empty : Descripcion.Trim();

            try
            {
                var query = context.Set<Factura>();

                if (OrdenarPor == "facturaID")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FacturaID)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "cliente")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Cliente.Denominacion)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "fechaEmision")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.FechaEmision)
                        .ToList();

                    return resultado;
                }

                if (OrdenarPor == "emitida")
                {
                    resultado = query.Include("Cliente").Include("LineasFactura").Where(r => r.Emitida)
                        .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                           Descripcion == string.Empty)
                        .OrderBy(r => r.Emitida)
                        .ToList();

                    return resultado;
                }


                // Si no se ha ordenado por ningún campo específico, se ordena por Descripción
                resultado = query.Include("Cliente").Include("LineasFactura").Where(r => r.Emitida)
                    .Where(r => r.Descripcion.ToUpper().Contains(Descripcion.ToUpper()) ||
                                                                       Descripcion == string.Empty)
                    .OrderBy(r => r.Descripcion)
                    .ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }

            return resultado;
        }

        /// <summary>
        /// Unfiltered list sorted by description. Unlike the filtered overload, it does not load
        /// Cliente.
        /// </summary>
        public IEnumerable<Factura> GetFacturas()
        {
            try
            {
                return context.Facturas
                    .OrderBy(r => r.Descripcion)
                    .ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }   

        /// <summary>
        /// Returns a list holding at most one invoice, with Cliente and LineasFactura loaded.
        /// Recalcular takes First() from it, which throws InvalidOperationException when the ID
        /// does not exist.
        /// </summary>
        public IEnumerable<Factura> GetFacturaConLineas(int FacturaID)
        {
            try
            {
                var query = context.Set<Factura>();

                return query.Include("Cliente").Include("LineasFactura").Where(r => r.FacturaID == FacturaID).ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public IEnumerable<VistaFacturas> GetFacturasParaReporte()
        {
            try
            {
                // Reads every row of the VistaFacturas set, with no filter and no ordering.
                return context.VistaFacturas.ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public IEnumerable<VistaFacturas> GetUnaFacturaParaImprimir(int FacturaID)
        {
            try
            {
                // An unknown FacturaID gives an empty list rather than an exception.
                return context.VistaFacturas.Where(r => r.FacturaID == FacturaID).ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        /// <summary>
        /// Returns the number of rows saved. Descripcion must not be null. Emitida, Importe and
        /// ImporteIva are not set here; TipoIVA is copied from the company data.
        /// </summary>
        public int Insertar(int ClienteID, DateTime FechaEmision, int AñoFiscal, int Numero, int PresupuestoID, string Descripcion, decimal ImporteTotal, decimal ImportePagado, string ObservacionesCliente, string ObservacionesInternas)
        {
            var registro = new Factura();
            registro.FacturaID = 0;
            registro.ClienteID = ClienteID;
            registro.FechaEmision = FechaEmision;
            registro.AñoFiscal = AñoFiscal;
            registro.Numero = Numero;
            registro.PresupuestoID = PresupuestoID;
            registro.Descripcion = Descripcion.Trim();
            registro.ImporteTotal = ImporteTotal;
            registro.ImportePagado = ImportePagado;            
            // Each call builds a new DatoPropioRepository and reads its single record, so the rate
            // stored is the one current at insert time.
            registro.TipoIVA = new DatoPropioRepository().ObtenerUnico().IVA;
            registro.ObservacionesCliente = ObservacionesCliente;
            registro.ObservacionesInternas = ObservacionesInternas;

            context.Facturas.Add(registro);

            // The count covers every pending change in the shared context, not only this new row.
            return SaveChanges();
        }

        public Factura ObtenerPorID(int FacturaID)
        {
            // Find looks at entities already tracked by the context before querying, and returns
            // null for an unknown key. The result is tracked, so edits to it are written by the
            // next SaveChanges.
            return context.Facturas.Find(FacturaID);
        }

        /// <summary>
        /// Returns 0 when the invoice does not exist; otherwise returns the count reported by
        /// SaveChanges.
        /// </summary>
        public int Eliminar(int FacturaID)
        {
            var registro = ObtenerPorID(FacturaID);

            if (registro == null)
            { return 0; }

            context.Facturas.Remove(registro);

            return SaveChanges();
        }

        /// <summary>
        /// Changes only the customer, date, description and the two observation fields. Amounts,
        /// VAT rate, numbering and Emitida keep their values. Descripcion must not be null because
        /// it is trimmed.
        /// </summary>
        public int Actualizar(int FacturaID, int ClienteID, DateTime FechaEmision, string Descripcion, string ObservacionesCliente, string ObservacionesInternas)
        {
            var registro = ObtenerPorID(FacturaID);

            if (registro == null)
            { return 0; }

            registro.ClienteID = ClienteID;
            registro.FechaEmision = FechaEmision;
            registro.Descripcion = Descripcion.Trim();
            registro.ObservacionesCliente = ObservacionesCliente;
            registro.ObservacionesInternas = ObservacionesInternas;

            return SaveChanges();
        }

        /// <summary>
        /// Replaces the paid amount rather than adding to it: with 50 already paid, passing 30
        /// leaves 30. Whether the invoice then appears in GetFacturasEmitidasPendientesDePago
        /// depends on this value equalling ImporteTotal.
        /// </summary>
        public int Actualizar_pago(int FacturaID, decimal ImportePagado)
        {
            var registro = ObtenerPorID(FacturaID);

            if (registro == null)
            { return 0; }

            registro.ImportePagado = ImportePagado;

            return SaveChanges();
        }

        /// <summary>
        /// Builds an unemitted invoice from an existing Presupuesto in three separately committed
        /// steps: save the header, insert one line for the budget amount, then mark the budget as
        /// invoiced. Each step uses a new repository instance, so a failure in a later step leaves
        /// the earlier saves in the database.
        /// </summary>
        public void GenerarFacturaDesdePresupuesto(int PresupuestoID)
        {
            var presupuesto = new PresupuestoRepository().ObtenerPorID(PresupuestoID);

            if (presupuesto == null)
            {
                // An unknown PresupuestoID stops the method before anything is written.
                throw new Exception("Presupuesto no encontrado");
            }

            var datosPropios = new DatoPropioRepository().ObtenerUnico();


            var factura = new Factura();
            factura.FacturaID = 0;
            factura.ClienteID = presupuesto.ClienteID;
            factura.FechaEmision = DateTime.Today;
            // Year and number stay 0 until Emitir assigns them, so the invoice has no place in the
            // yearly sequence yet.
            factura.AñoFiscal = 0;
            factura.Numero = 0;
            factura.PresupuestoID = PresupuestoID;
            factura.Descripcion = "Factura correspondiente al presupuesto " + PresupuestoID.ToString();
            // The amounts start at 0 and the VAT rate is copied from the company data at creation
            // time. Later changes to that rate do not affect this invoice. Adding the line below
            // recalculates the totals (LineaFacturaRepository.Insertar calls Recalcular).
            factura.Importe = 0;
            factura.TipoIVA = datosPropios.IVA;
            factura.ImporteIva = 0;
            factura.ImporteTotal = 0;
            factura.ImportePagado = 0;
            factura.Emitida = false;

            context.Facturas.Add(factura);

            // The save must report exactly one row. It has to finish before the line insert below,
            // which reads factura.FacturaID after the save.
            if (SaveChanges() != 1)
            {
                throw new Exception("No se ha podido generar la factura");
            }

            


            // Se crea la línea de factura de tipo Encabezado
            new LineaFacturaRepository().Insertar(factura.FacturaID, factura.Descripcion, presupuesto.Importe);


            // Se marca como facturado el presupuesto
            new PresupuestoRepository().MarcarComoFacturado(PresupuestoID);
        }

        /// <summary>
        /// Single commit point for every write method here. It saves all pending changes in the
        /// shared context, not only those of the caller, and wraps failures the same way the
        /// readers do.
        /// </summary>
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

        public void Recalcular(int FacturaID)
        { 
            // Se recalculan los importes de la factura
            Factura factura = GetFacturaConLineas(FacturaID).First();

            // El importe de la factura, es la suma del importe de cada una de sus líneas
            decimal importeTotal = 0;

            // Sums the unrounded line amounts. Rounding is applied once, to the sum, so fractions
            // below a cent on separate lines add up before rounding.
            foreach (var linea in factura.LineasFactura)
            {
                importeTotal += linea.Importe;
            }

            // Math.Round on decimal uses banker's rounding by default. Example: lines of 100.005
            // and 50 sum to 150.005, which rounds to 150.00; with TipoIVA 21 the VAT is 31.50 and
            // the total is 181.50.
            factura.Importe = Math.Round(importeTotal, 2);
            factura.ImporteIva = Math.Round((factura.Importe * factura.TipoIVA) / 100, 2);
            // The total is not rounded again because both addends already have at most two
            // decimals.
            factura.ImporteTotal = factura.Importe + factura.ImporteIva;

            // The invoice loaded above is tracked by the shared context, so this save writes the
            // three new amounts.
            SaveChanges();
        }

        /// <summary>
        /// Stamps today's date, replacing any earlier FechaEmision, and assigns the next number of
        /// the current calendar year. Example: if the highest Numero this year is 7 the invoice
        /// gets 8; with none yet it gets 1. An unknown ID throws before the sequence is read.
        /// </summary>
        public void Emitir(int FacturaID)
        {
            Factura factura = ObtenerPorID(FacturaID);

            if (factura == null)
            {
                throw new Exception("No se ha encontrado la factura");
            }

            int ultimoNumero = Buscar_ultima_factura(DateTime.Today.Year);

            factura.FechaEmision = DateTime.Today;
            factura.Emitida = true;
            factura.AñoFiscal = DateTime.Today.Year;
            factura.Numero = ultimoNumero + 1;

            SaveChanges();
        }

        /// <summary>
        /// Loads all invoices of the year into memory, sorts them by Numero and takes the last one.
        /// Last() throws on an empty list, and the catch turns that, or any other failure, into 0.
        /// Unemitted invoices have AñoFiscal 0, so they are not counted for a real year.
        /// </summary>
        private int Buscar_ultima_factura(int AñoFiscal)
        {
            try
            {
                Factura factura = context.Facturas.Where(r => r.AñoFiscal == AñoFiscal)
                    .OrderBy(r => r.Numero)
                    .ToList()
                    .Last();

                return factura.Numero;
            }

            catch
            {
                return 0;
            }            
        }

        /// <summary>
        /// Renumbers the lines' Orden to 10, 20, 30 and so on while keeping their current order,
        /// using two saves. The first pass shifts every value down by 1,000,000, so while the
        /// second save writes the small new values, the lines still waiting hold values far below
        /// them. Example: Orden 5, 20 and 15 become -999995, -999980 and -999985; sorting those
        /// gives 5, 15, 20, which are then numbered 10, 20, 30.
        /// </summary>
        public void Reordenar(int FacturaID)
        {
            // First() throws InvalidOperationException for an unknown FacturaID. The loaded lines
            // are tracked, so both saves write their Orden values.
            Factura factura = GetUnaFacturaSinEmitirConLineas(FacturaID).First();

            foreach (var linea in factura.LineasFactura.OrderBy(r => r.Orden))
            {
                // Every line is shifted by the same amount, so their relative order is unchanged.
                linea.Orden = linea.Orden - 1000000;
            }

            SaveChanges();


            int orden = 10;

            // Sorting by the shifted values reproduces the original order before the new values
            // are handed out.
            foreach (var linea in factura.LineasFactura.OrderBy(r => r.Orden))
            {
                linea.Orden = orden;
                orden = orden + 10;
            }

            SaveChanges();          
        }

        /// <summary>
        /// Runs the same query as GetFacturaConLineas: it filters only by FacturaID and does not
        /// check Emitida.
        /// </summary>
        public IEnumerable<Factura> GetUnaFacturaSinEmitirConLineas(int FacturaID)
        {
            try
            {
                var query = context.Set<Factura>();

                return query.Include("Cliente").Include("LineasFactura").Where(r => r.FacturaID == FacturaID).ToList();
            }

            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls harmless. The context is released only on the
            // disposing path.
            if (!disposedValue)
            {
                if (disposing)
                {
                    context.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            // Finalization is suppressed because the context has already been released by the call
            // above.
            GC.SuppressFinalize(this);
        }
    }
}

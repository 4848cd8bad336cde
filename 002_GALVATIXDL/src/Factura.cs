/*
 * Holds a record of amounts, dates and numbering as plain settable properties, plus references to
 * a Cliente, an optional Presupuesto and a set of LineaFactura items that the constructor starts
 * empty. No value is computed: totals, VAT amount and lines are stored separately, so whoever sets
 * them keeps them consistent.
 */
namespace GALVATIX.DL
{
using System;
using System.Collections.Generic;

public class Factura
{
    public Factura()
    {
        this.LineasFactura = new HashSet<LineaFactura>();
    }

    public int FacturaID { get; set; }
    public int ClienteID { get; set; }
    public System.DateTime FechaEmision { get; set; }
    public int AñoFiscal { get; set; }
    public int Numero { get; set; }
    /// <summary>
    /// Nullable, so a record may have no PresupuestoID.
    /// </summary>
    public Nullable<int> PresupuestoID { get; set; }
    public string Descripcion { get; set; }
    public decimal ImporteTotal { get; set; }
    public decimal ImportePagado { get; set; }
    public string ObservacionesCliente { get; set; }
    public string ObservacionesInternas { get; set; }
    public bool Emitida { get; set; }
    public decimal Importe { get; set; }
    public int TipoIVA { get; set; }
    public decimal ImporteIva { get; set; }

    public virtual Cliente Cliente { get; set; }
    public virtual Presupuesto Presupuesto { get; set; }
    public virtual ICollection<LineaFactura> LineasFactura { get; set; }
}

}

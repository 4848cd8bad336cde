/*
 * Holds one customer record as plain settable properties, plus a Municipio reference and
 * collections of Factura and Presupuesto. The constructor starts both collections as empty sets,
 * so callers can add to them without a null check.
 */
using System.Collections.Generic;

namespace GALVATIX.DL
{
public class Cliente
{
    public Cliente()
    {
        // Factura does not override equality, so this set only rejects adding the very same
        // instance twice.
        this.Facturas = new HashSet<Factura>();
        this.Presupuestos = new HashSet<Presupuesto>();
    }

    public int ClienteID { get; set; }
    public string Denominacion { get; set; }
    public bool Activo { get; set; }
    public bool PersonaFisica { get; set; }
    public string Direccion { get; set; }
    public string Codigo_INE { get; set; }
    public string Codigo_postal { get; set; }
    public string TelefonoFijo { get; set; }
    public string TelefonoMovil { get; set; }
    public string CorreoElectronico { get; set; }
    public string IBAN { get; set; }
    public string Observaciones { get; set; }
    public int DescuentoHabitual { get; set; }
    public string NIF { get; set; }

    /// <summary>
    /// Unlike the collections, this starts null until assigned.
    /// </summary>
    public virtual Municipio Municipio { get; set; }
    public virtual ICollection<Factura> Facturas { get; set; }
    public virtual ICollection<Presupuesto> Presupuestos { get; set; }
}

}

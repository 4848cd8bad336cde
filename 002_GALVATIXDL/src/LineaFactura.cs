/*
 * Holds one text-and-amount line of a Factura, keyed by FacturaID with a back reference and an
 * Orden number.
 */
namespace GALVATIX.DL
{
    public partial class LineaFactura
    {
        public int LineaID { get; set; }
        public int FacturaID { get; set; }
        public int Orden { get; set; }
        public string Texto { get; set; }
        public decimal Importe { get; set; }

        public virtual Factura Factura { get; set; }
    }
}

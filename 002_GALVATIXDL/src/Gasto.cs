/*
 * Holds one Gasto record as settable properties: required reception date and Importe, optional
 * emission date, supplier, fiscal year and number, plus references to the related Proveedor and
 * Rubrica.
 */
namespace GALVATIX.DL
{
    using System;
    
    public partial class Gasto
    {
        public int GastoID { get; set; }
        public System.DateTime FechaRecepcion { get; set; }
        public Nullable<System.DateTime> FechaEmision { get; set; }
        public Nullable<int> ProveedorID { get; set; }
        public Nullable<int> AñoFiscal { get; set; }
        public Nullable<int> Numero { get; set; }
        public string Descripcion { get; set; }
        public decimal Importe { get; set; }
        /// <summary>
        /// Non-nullable, so every Gasto carries a value here, unlike ProveedorID.
        /// </summary>
        public int RubricaGastoID { get; set; }
        public string Observaciones { get; set; }
    
        public virtual Proveedor Proveedor { get; set; }
        public virtual Rubrica Rubrica { get; set; }
    }
}

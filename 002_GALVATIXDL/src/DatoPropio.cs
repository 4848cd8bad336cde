/*
 * Holds a flat set of settable properties, mostly strings plus three ints, and a virtual Municipio
 * reference. With no constructor logic, every string and the Municipio start null and every int
 * starts at zero.
 */
namespace GALVATIX.DL
{
public class DatoPropio
{
    public string NIF { get; set; }
    public string Responsable { get; set; }
    public string Denominacion { get; set; }
    public string Domicilio { get; set; }
    public string Codigo_INE { get; set; }
    public string Codigo_postal { get; set; }
    public string AliasTelefonoUno { get; set; }
    public string TelefonoUno { get; set; }
    public string AliasTelefonoDos { get; set; }
    public string TelefonoDos { get; set; }
    public string AliasTelefonoTres { get; set; }
    public string TelefonoTres { get; set; }
    public string CorreoElectronico { get; set; }
    public string Web { get; set; }
    public string DomicilioEntidadBancaria { get; set; }
    public string IBAN { get; set; }
    public int MesesCambioContraseña { get; set; }
    public int IVA { get; set; }
    public int ID { get; set; }

    /// <summary>
    /// Nothing here ties this reference to Codigo_INE, so setting one leaves the other unchanged.
    /// </summary>
    public virtual Municipio Municipio { get; set; }
}

}

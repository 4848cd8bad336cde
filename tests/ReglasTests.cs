/*
 * Checks the Spanish bank-account (CCC and IBAN) and tax-number rules in GALVATIX.BL on fixed
 * examples, including the exact texts the rules give back when a check fails.
 */
using GALVATIX.BL;
using Xunit;

namespace GALVATIX.Tests
{
    /// <summary>
    /// The BL rules that the pages' validators rest on.
    /// </summary>
    public class ReglasTests
    {
        [Fact]
        public void CompruebaCCC_acepta_los_digitos_de_control_correctos_y_rechaza_otros()
        {
            Assert.True(Cuenta.CompruebaCCC("21000418450200051332"));
            // Only the tenth digit differs (46 against the computed 45), so the control digits
            // alone make the account fail.
            Assert.False(Cuenta.CompruebaCCC("21000418460200051332"));

            string mensaje;
            Assert.False(Cuenta.CompruebaCCC("21000418460200051332", out mensaje));
            Assert.Equal("Los digitos de control calculados 45 no coinciden con los introducidos 46", mensaje);
        }

        [Fact]
        public void CompruebaIBAN_acepta_uno_correcto_y_explica_el_fallo()
        {
            string mensaje;
            // The country code is given in lower case and still passes, so the check does not
            // require capitals.
            Assert.True(Cuenta.CompruebaIBAN("es91 2100 0418 4502 0005 1332".Replace(" ", ""), out mensaje));
            Assert.Equal("OK", mensaje);

            Assert.False(Cuenta.CompruebaIBAN("ES9021000418450200051332", out mensaje));
            Assert.Equal("Los digitos de control calculados 91 no coinciden con los introducidos 90", mensaje);

            Assert.False(Cuenta.CompruebaIBAN("ES912100041845020005133", out mensaje));
            Assert.Equal("La longuitud del IBAN español no es correcta (debe ser 24)", mensaje);

            // The IBAN check digits are those of the valid account, but the embedded CCC carries
            // 46, and the CCC fault is the one reported.
            Assert.False(Cuenta.CompruebaIBAN("ES9121000418460200051332", out mensaje));
            Assert.StartsWith("El CCC incluido en el IBAN no es correcto", mensaje);

            Assert.False(Cuenta.CompruebaIBAN("ES912100041845020005.332", out mensaje));
            Assert.Equal("El IBAN no está formada exclusivamente por números a partir de la 3 posición", mensaje);
        }

        [Fact]
        public void CCC_to_IBAN_calcula_el_IBAN_y_rechaza_un_CCC_erroneo()
        {
            Assert.Equal("ES9121000418450200051332", Cuenta.CCC_to_IBAN("21000418450200051332"));
            // Assert.Throws needs the exact type, so a bad CCC must throw System.Exception itself,
            // not a subclass.
            Assert.Throws<System.Exception>(() => Cuenta.CCC_to_IBAN("21000418460200051332"));
        }

        [Theory]
        [InlineData("12345678Z", "DNI")]
        [InlineData("B12345674", "CIF")]
        [InlineData("X1234567L", "NIE")]
        [InlineData("T12AB5678", "NIE")]
        public void VatNumber_acepta_NIF_CIF_y_NIE_validos(string numero, string tipo)
        {
            var nif = new VatNumber { IDVatNumber = numero };

            Assert.True(nif.IsValid, nif.ValidationReason);
            Assert.Equal(tipo, nif.TypeOfDocument);
        }

        [Fact]
        public void VatNumber_rechaza_una_letra_de_control_erronea_con_su_razon()
        {
            // 12345678 mod 23 is 14, and position 14 of the DNI letter table is Z, so the typed A
            // fails.
            var nif = new VatNumber { IDVatNumber = "12345678A" };

            Assert.False(nif.IsValid);
            Assert.Equal("Digito de control A no coincide con el calculado Z", nif.ValidationReason);
        }
    }
}

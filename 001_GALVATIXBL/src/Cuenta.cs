using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GALVATIX.BL
{
    /// <summary>
    /// Summary description for Cuenta.
    /// </summary>
    public class Cuenta
    {
        public Cuenta()
        {
        }

        /// <summary>
        /// Calcula los dígitos de control de un cuenta.
        /// </summary>
        /// <param name="entidad">Codigo del Banco</param>
        /// <param name="sucursal">CÓdigo de la sucursal.</param>
        /// <param name="cuenta">Número de la cuenta.</param>
        /// <returns>Devuelve la cuenta con los digitos de control calculados (solo si el resto de la cuenta es correcto)</returns>
        public static string CalculaCCC(string entidad, string sucursal, string cuenta)
        {
            double i;
            // Builds bank(4) + branch(4) + "00" + account(10), padding each with zeros, giving the
            // 20 characters CalculaCCC(string) expects; the two zeros are placeholders for the
            // digits computed there.
            string strCCC = entidad.Trim().PadLeft(4, '0') + sucursal.Trim().PadLeft(4, '0') + "00" + cuenta.Trim().PadLeft(10, '0');
            // NumberStyles.None takes digits only: no signs, spaces or decimal points.
            if (!double.TryParse(strCCC, NumberStyles.None, CultureInfo.InvariantCulture, out i))
                throw new Exception("Alguno de los parametros no está compuesto solo por números");
            return BL.Cuenta.CalculaCCC(strCCC);
        }

        /// <summary>
        /// Calcula los dígitos de control de un cuenta.
        /// </summary>
        /// <param name="CCC">Cuenta que se quiere comprobar incluyendo digitos de control.</param>
        /// <returns>Devuelve la cuenta con los digitos de control calculados (solo si el resto de la cuenta es correcto)</returns>
        public static string CalculaCCC(string CCC)
        {
            CCC = CCC.Trim();
            int iResDigCon1, iResDigCon2;
            double i;
            if (!double.TryParse(CCC, NumberStyles.None, CultureInfo.InvariantCulture, out i))
                throw new Exception("La cuenta no está formada exclusivamente por números");
            if(CCC.Trim().Length!=20)
                throw new Exception("La longuitud de la cuenta no es correcta (debe ser 20)");
            // Weights are applied from the rightmost digit leftwards, with the same table for both
            // checks.
            int[] peso = new int[] { 6, 3, 7, 9, 10, 5, 8, 4, 2, 1 };
            int ctrDC = 0;
            // First digit covers bank and branch, positions 0-7, read right to left; e.g.
            // "00000000" sums to 0, 11 - 0 = 11, giving 0.
            for (int iPos = 0; iPos <= 7; iPos++)
                ctrDC = ctrDC + (Convert.ToInt16(CCC.Substring(7 - iPos, 1)) * peso[iPos]);
            // A result of 10 becomes 1 and 11 becomes 0 so each check stays a single digit.
            iResDigCon1 = 11 - (ctrDC % 11);
            if (iResDigCon1 == 10)
                iResDigCon1 = 1;
            else if (iResDigCon1 == 11)
                iResDigCon1 = 0;

            ctrDC = 0;
            // Second digit covers the 10-digit account number, positions 10-19, using all ten
            // weights.
            for (int iPos = 0; iPos <= 9; iPos++)
                ctrDC = ctrDC + (Convert.ToInt16(CCC.Substring(10, 10).Substring(9 - iPos, 1)) * peso[iPos]);
            iResDigCon2 = 11 - (ctrDC % 11);
            if (iResDigCon2 == 10)
                iResDigCon2 = 1;
            else if (iResDigCon2 == 11)
                iResDigCon2 = 0;
            CCC = CCC.Substring(0, 8) + iResDigCon1.ToString() + iResDigCon2.ToString() + CCC.Substring(10, 10);
            return CCC;
        }

        /// <summary>
        /// Compruebra si los dígitos de control de una cuenta son correctos.
        /// </summary>
        /// <param name="CCC">Cuenta que se quiere comprobar incluyendo digitos de control</param>
        /// <returns>Devuelve true si los digitos de control son correctos</returns>
        public static bool CompruebaCCC(string CCC)
        {
            CCC = CCC.Trim();
            string sCCC;
            try
            {
                sCCC = BL.Cuenta.CalculaCCC(CCC);
            }
            catch
            {
                return false;
            }
            if (CCC.Equals(sCCC)) return true;
            return false;
        }

        /// <summary>
        /// Compruebra si los dígitos de control de una cuenta son correctos.
        /// </summary>
        /// <param name="CCC">Cuenta que se quiere comprobar incluyendo digitos de control.</param>
        /// <param name="mensaje">Variable de salida para detectar el fallo de la comprobación de la cuenta.</param>
        /// <returns>Devuelve true si los digitos de control son correctos.</returns>
        public static bool CompruebaCCC(string CCC, out string mensaje)
        {
            CCC = CCC.Trim();
            string sCCC;
            try
            {
                sCCC = BL.Cuenta.CalculaCCC(CCC);
            }
            catch (Exception ex)
            {
                mensaje = ex.Message;
                return false;
            }
            if (CCC.Equals(sCCC)) {
                mensaje = "OK";
                return true;
            }
			// Positions 8-9 hold the two control digits in both strings.
			mensaje =  "Los digitos de control calculados " + sCCC.Substring(8, 2) + " no coinciden con los introducidos " + CCC.Substring(8, 2);
			return false;
        }

        /// <summary>
        /// Calcula los dígitos de control de un IBAN.
        /// </summary>
        /// <param name="IBAN">Código del International Bank Account Number que se quiere calcular.</param>
        /// <returns>Devuelve el IBAN válido (sólo si la parte del IBAN que no son los digitos de control es correcta).</returns>
        public static string CalculaIBAN(string IBAN) 
        {
            IBAN = IBAN.Trim().ToUpper();
            if (!Regex.IsMatch(IBAN.Substring(0, 2), @"^[A-Z]{2}$"))
                throw new Exception("El IBAN no comienza por 2 letras");

            long digitosControl;
            double i;
            if (IBAN.Substring(0, 2).Equals("ES"))
            {
                if (!double.TryParse(IBAN.Substring(2), NumberStyles.None, CultureInfo.InvariantCulture, out i))
                    throw new Exception("El IBAN no está formada exclusivamente por números a partir de la 3 posición");
                if (IBAN.Length != 24)
                    throw new Exception("La longuitud del IBAN español no es correcta (debe ser 24)");
                // For Spain the 20 characters after the country and check digits must be a valid
                // account number.
                if(!CompruebaCCC(IBAN.Substring(4, 20))) 
                    throw new Exception("El CCC incluido en el IBAN no es correcto");
            }
            string cadenadigitos = string.Empty;
            // Per the IBAN mod-97 rule, the country code and "00" are moved to the end before
            // converting letters to numbers.
            string CadenIBAN = IBAN.Substring(4) + IBAN.Substring(0, 2) + "00";
            int loop;
            for (loop = 0; loop <= CadenIBAN.Length - 1; loop++)    // Para cada dígito o posición. a la relación pesos_IBAN
                cadenadigitos += pesos_IBAN(CadenIBAN.Substring(loop,1));
            // tenemos el número de la cadena pero hemos de prestar atención porque a
            // lo mejor es bastante largo, por lo que lo cortamos si es necesario
            long resto = 0;
            // The number is too long for Int64, so it is reduced 9 digits at a time, carrying the
            // remainder into the next chunk; the result equals the whole number mod 97.
            while (cadenadigitos.Length > 9)
            {
                resto = Convert.ToInt64(cadenadigitos.Substring(0, 9)) % 97;
                cadenadigitos = cadenadigitos.Substring(9);
                cadenadigitos = resto.ToString() + cadenadigitos;
            }
            // Check digits = 98 - remainder, padded to two places; e.g. a remainder of 95 gives
            // "03".
            digitosControl = 98 - (Convert.ToInt64(cadenadigitos) % 97);
            return IBAN.Substring(0, 2) + digitosControl.ToString().PadLeft(2, '0') + IBAN.Substring(4);
        }

        /// <summary>
        /// Calcula los dígitos de control de un IBAN. Este metodo es similar a CalculaIBAN pero en vez de lanzar una excepción,
        /// lo que haces es devolver el mensaje de error a través de la salida mensaje.
        /// </summary>
        /// <param name="IBAN">Código del International Bank Account Number que se quiere calcular.</param>
        /// <returns>Devuelve el IBAN válido (sólo si la parte del IBAN que no son los digitos de control es correcta).</returns>
        public static string CalculaIBANSinExcepcion(string IBAN, out string mensaje)
        {
            IBAN = IBAN.Trim().ToUpper();
            if (!Regex.IsMatch(IBAN.Substring(0, 2), @"^[A-Z]{2}$"))
            {
                mensaje = "El IBAN no comienza por 2 letras";
                return string.Empty;
            }
            long digitosControl;
            double i;
            string sCCC;
            if (IBAN.Substring(0, 2).Equals("ES"))
            {
                if (!double.TryParse(IBAN.Substring(2), NumberStyles.None, CultureInfo.InvariantCulture, out i))
                {
                    mensaje = "El IBAN no está formada exclusivamente por números a partir de la 3 posición";
                    return string.Empty;
                }
                if (IBAN.Length != 24)
                {
                    mensaje = "La longuitud del IBAN español no es correcta (debe ser 24)";
                    return string.Empty;
                }
                // Computes the expected account first so the message can show the correct value;
                // this call can throw on bad input.
                sCCC = BL.Cuenta.CalculaCCC(IBAN.Substring(4, 20));
                if (!CompruebaCCC(IBAN.Substring(4, 20)))
                {
                    mensaje = "El CCC incluido en el IBAN no es correcto. El correcto es " + sCCC;
                    return string.Empty;
                }
            }
            string cadenadigitos = string.Empty;
            string CadenIBAN = IBAN.Substring(4) + IBAN.Substring(0, 2) + "00";
            int loop;
            for (loop = 0; loop <= CadenIBAN.Length - 1; loop++)    // Para cada dígito o posición. a la relación pesos_IBAN
                cadenadigitos += pesos_IBAN(CadenIBAN.Substring(loop, 1));
            // tenemos el número de la cadena pero hemos de prestar atención porque a
            // lo mejor es bastante largo, por lo que lo cortamos si es necesario
            long resto = 0;
            while (cadenadigitos.Length > 9)
            {
                resto = Convert.ToInt64(cadenadigitos.Substring(0, 9)) % 97;
                cadenadigitos = cadenadigitos.Substring(9);
                cadenadigitos = resto.ToString() + cadenadigitos;
            }
            digitosControl = 98 - (Convert.ToInt64(cadenadigitos) % 97);
            mensaje = "OK";
            return IBAN.Substring(0, 2) + digitosControl.ToString().PadLeft(2, '0') + IBAN.Substring(4);
        }  

        /// <summary>
        /// Convierte una letra al valor para calcular el digito de control
        /// </summary>
        /// <param name="letra"></param>
        /// <returns></returns>
        private static string pesos_IBAN(string letra) {
            // Digits map to themselves and letters A-Z to 10-35 as the IBAN rule requires; any
            // other character maps to "00".
            letra = letra.ToUpper();
            if (Regex.IsMatch(letra, @"\d")) return letra;
            string tmpPeso;
            switch (letra) 
            {
                case "A": tmpPeso = "10"; break;
                case "B": tmpPeso = "11"; break;
                case "C": tmpPeso = "12"; break;
                case "D": tmpPeso = "13"; break;
                case "E": tmpPeso = "14"; break;
                case "F": tmpPeso = "15"; break;
                case "G": tmpPeso = "16"; break;
                case "H": tmpPeso = "17"; break;
                case "I": tmpPeso = "18"; break;
                case "J": tmpPeso = "19"; break;
                case "K": tmpPeso = "20"; break;
                case "L": tmpPeso = "21"; break;
                case "M": tmpPeso = "22"; break;
                case "N": tmpPeso = "23"; break;
                case "O": tmpPeso = "24"; break;
                case "P": tmpPeso = "25"; break;
                case "Q": tmpPeso = "26"; break;
                case "R": tmpPeso = "27"; break;
                case "S": tmpPeso = "28"; break;
                case "T": tmpPeso = "29"; break;
                case "U": tmpPeso = "30"; break;
                case "V": tmpPeso = "31"; break;
                case "W": tmpPeso = "32"; break;
                case "X": tmpPeso = "33"; break;
                case "Y": tmpPeso = "34"; break;
                case "Z": tmpPeso = "35"; break;
                default: tmpPeso = "00"; break;
            }
            return tmpPeso;
        }

        /// <summary>
        /// Comprueba que el IBAN facilitado tiene los dígitos de control correctos
        /// </summary>
        /// <param name="IBAN"></param>
        /// <returns></returns>
        public static bool CompruebaIBAN(string IBAN)
        {
            IBAN = IBAN.Trim().ToUpper();
            string sIBAN ;
            try
            {
                sIBAN = BL.Cuenta.CalculaIBAN(IBAN);
            }
            catch {
                return false;
            }
            if (IBAN.Equals(sIBAN)) return true;
            return false;
        }

        /// <summary>
        /// Comprueba que el IBAN facilitado tiene los dígitos de control correctos
        /// Es equivalente a CompruebaIBAN pero en vez de lanzar una excepción sino que devuelve un mensaje de error.
        /// </summary>
        /// <param name="IBAN"></param>
        /// <returns></returns>
        public static bool CompruebaIBAN(string IBAN, out string mensaje)
        {
            IBAN = IBAN.Trim().ToUpper();
            string sIBAN;
            try
            {
                sIBAN = BL.Cuenta.CalculaIBANSinExcepcion(IBAN, out mensaje);
            }
            catch (Exception ex) 
            {
                mensaje = ex.Message;
                return false;
            }
            if (IBAN.Equals(sIBAN)) {
                mensaje = "OK";
                return true;
            }
			// "OK" here means the calculation ran fine, so the only failure left is a mismatch of
			// the check digits at positions 2-3.
			if (mensaje == "OK") 
				mensaje = "Los digitos de control calculados " + sIBAN.Substring(2, 2) + " no coinciden con los introducidos " + IBAN.Substring(2, 2);
			return false;
        }

        /// <summary>
        /// Calcula el IBAN de un CCC o Cuenta estándar de ES.
        /// </summary>
        /// <param name="CCC">Código de la cuenta a trsnformar.</param>
        /// <returns>Devuelve el IBAN de el CCC español facilitado.</returns>
        public static string CCC_to_IBAN(string CCC)
        {
            // The account is validated first; "ES00" only reserves the place of the check digits
            // computed by CalculaIBAN.
            if (!BL.Cuenta.CompruebaCCC(CCC)) throw new Exception("CCC no es correcto");
            return BL.Cuenta.CalculaIBAN("ES00" + CCC);
        }
    }
}

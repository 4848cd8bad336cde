/*
 * Classifies and checks a Spanish tax identifier. Assigning IDVatNumber runs Validate, which
 * resets every result field, tests the value against one overall pattern, and sets the person type
 * and juridical description from the first character. It then picks the control-character rule
 * from the first document pattern that matches. The read-only properties only expose what the last
 * Validate call stored, so they keep their defaults until a value is assigned or Validate is
 * called. CIF values compare position 8 with a value derived from the digits at positions 1 to 7,
 * DNI and X/Y/Z numbers use a remainder modulo 23 into a letter table, and T documents pass with
 * no check.
 */
using System;
using System.Text.RegularExpressions;
namespace GALVATIX.BL
{
	/// <summary>
	/// Summary description for VatNumber.
	/// </summary>
    public class VatNumber
    {
        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public VatNumber()
        {
        }
        #region Properties
        /// <summary>
        /// Only Validate writes the result fields; the getters below return them without
        /// recomputing anything.
        /// </summary>
        private string idVatNumber;
        private bool isPhysicalPerson;
        private bool isJuridicalPerson;
        private bool isValid;
        private string validationReason;
        private string typeOfDocument;
        private string juridicalStatus;

        /// <summary>
        /// VAT Number.
        /// </summary>
        public string IDVatNumber
        {
            get { return this.idVatNumber; }
            set
            {
                this.idVatNumber = value;
                // Validation runs on every assignment, so the results always describe the current
                // value; a null value reaches Regex.IsMatch, which throws ArgumentNullException.
                this.Validate();
            }
        }

        /// <summary>
        /// Devuelve un valor booleano indicando si el VAT Number es válido.
        /// </summary>
        public bool IsValid
        {
            // False on a new instance; Validate first sets it true, and each failing branch turns
            // it off.
            get { return this.isValid; }
        }

        /// <summary>
        /// Razón de la condición válida o inválida.
        /// </summary>
        public string ValidationReason
        {
            // Empty after a successful validation; otherwise it holds the Spanish failure text.
            get { return this.validationReason; }
        }

        /// <summary>
        /// Identifica si es una persona jurídica.
        /// </summary>
        public bool IsJuridicalPerson
        {
            get { return this.isJuridicalPerson; }
        }

        /// <summary>
        /// Identifica si es una persona física.
        /// </summary>
        public bool IsPhysicalPerson
        {
            get { return this.isPhysicalPerson; }
        }

        /// <summary>
        /// Cadena describiendo el tipo de documento.
        /// </summary>
        public string TypeOfDocument
        {
            get { return this.typeOfDocument; }
        }

        /// <summary>
        /// Cadena de texto con la descripción de calidad jurídica.
        /// </summary>
        public string JuridicalStatus
        {
            get { return this.juridicalStatus; }
        }
        #endregion

        //public member functions
        /// <summary>
        /// Validate()
        /// Este método valida el VatNumber y asigna las propiedades pertintentes
        /// a las variables miembro
        /// </summary>
        public void Validate()
        {
            // Reset everything so that nothing from a previous value survives into this run.
            this.isValid = true;
            this.isPhysicalPerson = false;
            this.isJuridicalPerson = false;
            this.validationReason = String.Empty;
            this.typeOfDocument = String.Empty;
            this.juridicalStatus = String.Empty;

            //Confirm basic VatNumber structure
            Regex structureVatNumber;
            // The pattern has no anchors, so IsMatch succeeds when any nine-character run of the
            // value fits; this also ensures at least nine characters for the index reads below.
            structureVatNumber = new Regex(@"[ABCDEFGHJKLMNPQRSUVWXYZ]\d{7}[0-9A-Z]|\d{8}[A-Z]|[T][0-9A-Z]{8}");

            if (!structureVatNumber.IsMatch(this.idVatNumber))
            {
                isValid = false;
                this.validationReason = @"El formato del NIF/CIF/NIE no es correcto en su estructura";
                return;
            }

            // The positions below index the whole value, not the matched run, so they line up with
            // the pattern only when the identifier starts at index 0.
            char[] arrayIDVatNumber = this.idVatNumber.ToCharArray();
            int suma = 0;
            // Sum used by the CIF check: digits at even positions 2, 4 and 6 count once, odd
            // positions 1, 3, 5, 7 are doubled with the digits of the product added; e.g. 7
            // doubled gives 14, counted as 1 + 4 = 5. A letter, which only a T document holds
            // here, counts as -1 instead of throwing; the T branch below does not use the sum.
            suma = (int)Char.GetNumericValue(arrayIDVatNumber[2]);
            suma += (int)Char.GetNumericValue(arrayIDVatNumber[4]);
            suma += (int)Char.GetNumericValue(arrayIDVatNumber[6]);
            suma += (((int)Char.GetNumericValue(arrayIDVatNumber[1]) * 2) % 10) + (((int)Char.GetNumericValue(arrayIDVatNumber[1]) * 2) / 10);
            suma += (((int)Char.GetNumericValue(arrayIDVatNumber[3]) * 2) % 10) + (((int)Char.GetNumericValue(arrayIDVatNumber[3]) * 2) / 10);
            suma += (((int)Char.GetNumericValue(arrayIDVatNumber[5]) * 2) % 10) + (((int)Char.GetNumericValue(arrayIDVatNumber[5]) * 2) / 10);
            suma += (((int)Char.GetNumericValue(arrayIDVatNumber[7]) * 2) % 10) + (((int)Char.GetNumericValue(arrayIDVatNumber[7]) * 2) / 10);

            // Control value from the sum: for suma 23, unidad is 10 - 3 = 7, so unidadChar is 'G'
            // (64 + 7) and the digit form is '7'.
            int unidad = 10 - (suma % 10);
            // Computed before unidad 10 wraps to 0, so a sum ending in 0 gives the letter 'J' and
            // the digit '0'.
            char unidadChar = (char)(64 + unidad);
            if (unidad == 10)
                unidad = 0;
            //NIFS
            char[] numeroControl = { 'T', 'R', 'W', 'A', 'G', 'M', 'Y', 'F', 'P', 'D', 'X', 'B', 'N', 'J', 'Z', 'S', 'Q', 'V', 'H', 'L', 'C', 'K', 'E' };
            
            //Personas físicas
            if ("0123456789KLMTXYZ".IndexOf(arrayIDVatNumber[0]) >= 0)
            {

                // A first character that is a digit or one of K, L, M, T, X, Y, Z marks a physical
                // person; the switch only chooses the description text.
                this.isPhysicalPerson = true;
                this.isJuridicalPerson = false;
                switch (arrayIDVatNumber[0])
                { 
                case 'K':
                    this.juridicalStatus = @"Españoles menores de 14 años y extranjeros menores de 18";
                    break;
                case 'L':
                    this.juridicalStatus = @"Españoles mayores de 14 años residentes en el extranjero y que se trasladan por tiempo inferior a seis meses a España";
                    break;
                case 'M':
                    this.juridicalStatus = @"Extranjeros mayores de 18 años";
                    break;
                case 'T':
                    this.juridicalStatus = @"Extranjeros sin identificación";
                    break;
                case 'X':
                case 'Y':
                case 'Z':
                    this.juridicalStatus = @"Extranjeros con NIE";
                    break;
                default:
                    this.juridicalStatus = @"Persona fisica española";
                    break;
                }
            }
            //Personas jurídicas
            else
            {
                // Every other first character lands here, and any letter the switch does not list
                // is described as Error; validity is still decided later by the document patterns.
                this.isPhysicalPerson = false;
                this.isJuridicalPerson = true;
                switch (arrayIDVatNumber[0])
                {
                    case 'A':
                        this.juridicalStatus = @"Sociedades Anónimas";
                        break;
                    case 'B':
                        this.juridicalStatus = @"Sociedades de Responsabilidad Limitada";
                        break;
                    case 'C':
                        this.juridicalStatus = @"Sociedades Colectivas";
                        break;
                    case 'D':
                        this.juridicalStatus = @"Sociedades Comanditarias";
                        break;
                    case 'E':
                        this.juridicalStatus = @"Comunidades de bienes y herecias yacentes";
                        break;
                    case 'F':
                        this.juridicalStatus = @"Sociedades Cooperativas";
                        break;
                    case 'G':
                        this.juridicalStatus = @"Asociaciones";
                        break;
                    case 'H':
                        this.juridicalStatus = @"Comunidades de propietarios en régimen de propiedad horizontal";
                        break;
                    case 'J':
                        this.juridicalStatus = @"Sociedades civiles, con o sin personalidad jurídica";
                        break;
                    case 'N':
                        this.juridicalStatus = @"Entidades extranjera";
                        break;
                    case 'P':
                        this.juridicalStatus = @"Corporaciones locales";
                        break;
                    case 'Q':
                        this.juridicalStatus = @"Organismos públicos";
                        break;
                    case 'R':
                        this.juridicalStatus = @"Congregaciones e Instituciones religiosas";
                        break;
                    case 'S':
                        this.juridicalStatus = @"Organos de la Administración del Estado y Comunidades Autónomas";
                        break;
                    case 'U':
                        this.juridicalStatus = @"Uniones Temporales de Empresas";
                        break;
                    case 'V':
                        this.juridicalStatus = @"Otros tipos no definidos en el resto de claves";
                        break;
                    case 'W':
                        this.juridicalStatus = @"Establecimiento permanente de una entidad no residente";
                        break;
                    default:
                        this.juridicalStatus = @"Error";
                        break;
                }
            }
            //Comprobación del CIF
            Regex cif = new Regex(@"[ABCDEFGHJNPQRSUVW]\d{7}[0-9A-Z]");
            // The patterns are tried in the order CIF, NIF, T, X/Y/Z, DNI, and the first match
            // returns, so reordering them changes which rule applies to a value.
            if (cif.IsMatch(this.idVatNumber))
            {
                typeOfDocument = @"CIF";
                // A CIF control character may be either the letter or the digit form of unidad;
                // for example, with unidad 7 both 'G' and '7' pass.
                if ((arrayIDVatNumber[8] == unidadChar) || (arrayIDVatNumber[8] == System.Convert.ToChar(unidad.ToString())))
                {
                    isValid = true;
                    return;
                }
                else
                {
                    isValid = false;
                    this.validationReason = @"Digito de control " + arrayIDVatNumber[8] + " no coincide con el calculado " + unidadChar + "/" + unidad;
                    return;
                }
            }

            //Comprobación del NIF
            Regex nif = new Regex(@"[KLM]\d{7}[0-9A-Z]");
            if (nif.IsMatch(this.idVatNumber))
            {
                typeOfDocument = @"NIF";
                // K, L and M numbers accept only the letter form, so the digit form of the control
                // value fails here.
                if (arrayIDVatNumber[8] == unidadChar)
                {
                    isValid = true;
                    return;
                }
                else
                {
                    isValid = false;
                    this.validationReason = @"Digito de control " + arrayIDVatNumber[8] + " no coincide con el calculado " + unidadChar;
                    return;
                }
            }

            //Comprobación del NIE
            Regex nie1 = new Regex(@"[T][0-9A-Z]{8}");
            // Values starting with T get no control check and are valid as soon as the pattern
            // matches.
            if (nie1.IsMatch(this.idVatNumber))
            {
                typeOfDocument = @"NIE";
                isValid =true;
                return;
            }
            Regex nie = new Regex(@"[XYZ]\d{7}[0-9A-Z]");
            if (nie.IsMatch(this.idVatNumber))
            {
                int posicion;
                // The X, Y or Z prefix counts as a leading 0, 1 or 2 before the modulo. For
                // example, X1234567 gives 1234567 % 23 = 19, which is table letter 'L', and
                // Y1234567 gives 11234567 % 23 = 10, which is letter 'X'.
                switch (this.idVatNumber[0])
                {
                    case 'Y':
                        posicion = System.Convert.ToInt32("1"+this.idVatNumber.Substring(1, 7)) % 23;
                        break;
                    case 'Z':
                        posicion = System.Convert.ToInt32("2" + this.idVatNumber.Substring(1, 7)) % 23;
                        break;
                    default: 
                        posicion = System.Convert.ToInt32(this.idVatNumber.Substring(1, 7)) % 23;
                        break;
                }
                typeOfDocument = @"NIE";
                // The remainder is always 0 to 22, which indexes the 23-entry numeroControl table.
                if (arrayIDVatNumber[8] == numeroControl[posicion])
                {
                    isValid = true;
                    return;
                }
                else
                {
                    isValid = false;
                    this.validationReason = @"Digito de control " + arrayIDVatNumber[8] + " no coincide con el calculado " + numeroControl[posicion];
                    return;
                }
            }

            //Comprobación de DNI
            Regex dni = new Regex(@"\d{8}[A-Z]");
            if (dni.IsMatch(this.idVatNumber))
            {
                // The eight digits modulo 23 select the letter; for example, 12345678 % 23 = 14,
                // so the table gives 'Z' and 12345678Z passes.
                int posicion = System.Convert.ToInt32(this.idVatNumber.Substring(0, 8)) % 23;

                typeOfDocument = @"DNI";
                if (arrayIDVatNumber[8] == numeroControl[posicion])
                {
                    isValid = true;
                    return;
                }
                else
                {
                    isValid = false;
                    this.validationReason = @"Digito de control " + arrayIDVatNumber[8] + " no coincide con el calculado " + numeroControl[posicion];
                    return;
                }
            }
            // Fallback for when the overall pattern matched but none of the document-specific
            // patterns did.
            isValid = false;
            this.validationReason = @"Formato desconocido";
        }
    }
}

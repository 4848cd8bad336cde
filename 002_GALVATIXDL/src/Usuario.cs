/*
 * Holds a user's account data: alias, name, key, password-change date, failed-access count,
 * per-area flags, and active, blocked and last-entry state.
 */
using System;

namespace GALVATIX.DL
{
    public class Usuario
    {
        public int UsuarioID { get; set; }

        public string Alias { get; set; }

        public string Nombre { get; set; }

        public string Clave { get; set; }
        
        public DateTime FechaCambioContraseña { get; set; }

        public int AccesosErroneos { get; set; }

        public bool Administracion { get; set; }

        public bool Presupuesto { get; set; }

        public bool Factura { get; set; }

        public bool Gasto { get; set; }

        public bool Contabilidad { get; set; }

        public bool Activo { get; set; }

        public bool Bloqueado { get; set; }

        /// <summary>
        /// Nullable, unlike the password-change date, so a user with no recorded entry can have no
        /// value here.
        /// </summary>
        public DateTime? UltimaEntrada { get; set; }
    }
}

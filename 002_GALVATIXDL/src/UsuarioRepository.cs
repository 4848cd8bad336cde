/*
 * Manages user records through one shared data context: listing and filtering users, creating,
 * updating and deleting them, and checking and changing passwords. Passwords are stored as
 * lowercase hex MD5 digests produced by Calculo_Clave, so VerificarClave and CambiarClave hash the
 * input the same way Insertar does. Every write goes through SaveChanges, which wraps failures in
 * a new Exception whose message comes from MensajeError.Crear_mensaje. The repository owns the
 * context and releases it in Dispose.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GALVATIX.DL
{
    public class UsuarioRepository :
      System.IDisposable
    {
        // Variable privada de  control
        private bool disposedValue = false;
        /// <summary>
        /// Shared by every method, so entities loaded by one method stay tracked and are saved by a
        /// later SaveChanges call on this instance.
        /// </summary>
        ReformasEntities context = new ReformasEntities();


        public System.Collections.Generic.IEnumerable<Usuario> GetUsuarios(string Nombre, string OrdenarPor)
        {
            try
            {
                var Consulta = context.Set<Usuario>();

                // A null or blank filter becomes the empty string, and the "Nombre ==
                // string.Empty" term in each query then lets every row through.
                Nombre = Nombre == null || Nombre.Trim() == string.Empty ? string.Empty : Nombre.Trim();


                // The match ignores case by upper-casing both sides. For example, " ana " is
                // trimmed to "ana" and matches "Mariana". Any OrdenarPor other than "nombre" or
                // "usuarioID", including null, sorts by Alias.
                if (OrdenarPor == "nombre")
                    return Consulta.Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                        .OrderBy(r => r.Nombre)
                        .ToList();

                if (OrdenarPor == "usuarioID")
                    return Consulta.Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                        .OrderBy(r => r.UsuarioID)
                        .ToList();

                //Si ninguno funciona, ordeno x Alias
                return Consulta.Where(r => r.Nombre.ToUpper().Contains(Nombre.ToUpper()) || Nombre == string.Empty)
                    .OrderBy(r => r.Alias)
                    .ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public System.Collections.Generic.IEnumerable<Usuario> GetUsuarios()
        {
            try
            {
                return context.Usuarios.OrderBy(r => r.Nombre).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }

        public int Insertar(string Alias, string Nombre, bool Administracion, bool Presupuesto, bool Factura, bool Gasto, bool Contabilidad, bool Activo, bool Bloqueado)
        {
            // The initial password is the hash of the alias itself.
            Usuario _Usuario = new Usuario();

            _Usuario.UsuarioID = 0;
            _Usuario.Alias = Alias;
            _Usuario.Nombre = Nombre.Trim();
            _Usuario.Clave = Calculo_Clave(Alias);
            // The change date is set two years before today, so VerificarClave reports Vencida on
            // first login while the configured months are under 24. For example, with 6 months the
            // deadline falls 18 months ago.
            _Usuario.FechaCambioContraseña = (DateTime.Now).Date.AddYears(-2);
            _Usuario.AccesosErroneos = 0;
            _Usuario.Administracion = Administracion;
            _Usuario.Presupuesto = Presupuesto;
            _Usuario.Factura = Factura;
            _Usuario.Gasto = Gasto;
            _Usuario.Contabilidad = Contabilidad;
            _Usuario.Activo = Activo;
            _Usuario.Bloqueado = Bloqueado;

            context.Usuarios.Add(_Usuario);
            return SaveChanges();
        }
        public Usuario ObtenerPorID(int UsuarioID)
        {
            // Find can return an entity this context already tracks without querying again.
            return context.Usuarios.Find(UsuarioID);
        }
        public Usuario ObtenerPorAlias(string alias)
        {
            try
            {
                var Consulta = context.Set<Usuario>();

                return Consulta.Where(r => r.Alias == alias).OrderBy(r => r.Alias).ToList().FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception(MensajeError.Crear_mensaje(ex));
            }
        }
        /// <summary>
        /// Returns 0 when the id is not found. Otherwise it returns the row count from SaveChanges.
        /// </summary>
        public int Eliminar(int UsuarioID)
        {
            Usuario _Usuario = ObtenerPorID(UsuarioID);

            if (_Usuario == null)
                return 0;

            context.Usuarios.Remove(_Usuario);
            return SaveChanges();
        }

        /// <summary>
        /// The stored password and failed-attempt count are left unchanged. Returns 0 when the id
        /// does not exist.
        /// </summary>
        public int Actualizar(int UsuarioID, string Alias, string Nombre, DateTime FechaCambioContraseña, bool Administracion, bool Presupuesto, bool Factura, bool Gasto, bool Contabilidad, bool Activo, bool Bloqueado)
        {
            Usuario _Usuario = ObtenerPorID(UsuarioID);

            if (_Usuario == null)
                return 0;

            _Usuario.Alias = Alias;
            _Usuario.Nombre = Nombre.Trim();
            _Usuario.FechaCambioContraseña = FechaCambioContraseña;
            _Usuario.Administracion = Administracion;
            _Usuario.Presupuesto = Presupuesto;
            _Usuario.Factura = Factura;
            _Usuario.Gasto = Gasto;
            _Usuario.Contabilidad = Contabilidad;
            _Usuario.Activo = Activo;
            _Usuario.Bloqueado = Bloqueado;


            return SaveChanges();
        }

        private string Calculo_Clave(string Texto)
        {
            // The text is encoded as ASCII before hashing. Each digest byte becomes two lowercase
            // hex digits, giving a 32-character string.
            ASCIIEncoding enc = new ASCIIEncoding();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] buffer = md5.ComputeHash(enc.GetBytes(Texto));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < buffer.Length; i++)
            {
                sb.Append(buffer[i].ToString("x2"));
            }
            return sb.ToString();
        }

        public int VerificarClave(string alias, string clave)
        {
            Usuario u = ObtenerPorAlias(alias);
            // The month limit is read before the user lookup, so this call happens even when the
            // alias does not exist.
            int MesesCambioClave = new DatoPropioRepository().ObtenerUnico().MesesCambioContraseña;

            if (u == null)
                return (int)Enumeradores.ClaveUsuario.NoExiste;

            // An inactive or blocked user, or one whose failed count has reached the limit, gets
            // the same NoExiste result as an unknown alias, and the password is not checked.
            if (!u.Activo || u.Bloqueado || u.AccesosErroneos >= (int)Enumeradores.ClaveUsuario.Maximo_Numero_Acceso_Erroneo)
                return (int)Enumeradores.ClaveUsuario.NoExiste;
            if (u.Clave != Calculo_Clave(clave))
            {
                // Each wrong password adds one to the stored count. This counter is what
                // eventually trips the limit in the check above.
                u.AccesosErroneos += 1;
                SaveChanges();
                return (int)Enumeradores.ClaveUsuario.NoExiste;
            }

            // The expiry check runs after the password matches. On Vencida the counter is not
            // reset and UltimaEntrada is not updated.
            if (u.FechaCambioContraseña.AddMonths(MesesCambioClave) < DateTime.Now)
                return (int)Enumeradores.ClaveUsuario.Vencida;

            u.AccesosErroneos = 0;
            u.UltimaEntrada = DateTime.Now;
            SaveChanges();
            return (int)Enumeradores.ClaveUsuario.Correcta;
        }

        /// <summary>
        /// An unknown alias makes u null. The resulting exception is swallowed, and the method
        /// returns false, as it does for any save failure.
        /// </summary>
        public bool CambiarClave(string alias, string nuevaClave)
        {
            try
            {
                Usuario u = ObtenerPorAlias(alias);
                u.Clave = Calculo_Clave(nuevaClave);
                u.AccesosErroneos = 0;
                // Resetting the change date to now restarts the expiry period counted in
                // VerificarClave.
                u.FechaCambioContraseña = DateTime.Now;
                u.UltimaEntrada = DateTime.Now;
                SaveChanges();
                return true;
            }
            catch
            {
            }
            return false;
        }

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

        public bool VencerTodasLasClaves()
        {
            try
            {
                // The users come from this same context, so edits to them are tracked and saved.
                // The user with alias "adm" is skipped.
                foreach (var item in GetUsuarios())
                {
                    if (item.Alias != "adm")
                    {
                        item.FechaCambioContraseña = item.FechaCambioContraseña.AddYears(-2);
                        // Saving once per user means a failure part-way leaves the earlier users
                        // changed while the method returns false.
                        SaveChanges();
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool BloquearUsuarios()
        {
            try
            {
                // Blocks every user except alias "adm". A blocked user then gets NoExiste from
                // VerificarClave.
                foreach (var item in GetUsuarios())
                {
                    if (item.Alias != "adm")
                    {
                        item.Bloqueado = true;
                        SaveChanges();
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool VencerLaClave(string alias)
        {
            try
            {
                // Moves one user's change date back two years. An unknown alias yields null, and
                // the exception is caught, returning false.
                Usuario u = ObtenerPorAlias(alias);
                u.FechaCambioContraseña = u.FechaCambioContraseña.AddYears(-2);
                SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }
        //====================================
        // Sección para el soporte
        // de IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The context is disposed only on the first call, and only when called from Dispose().
            // The flag is set on every call.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.context.Dispose();
                }
            }
            this.disposedValue = true;
        }
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already released the context, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        //Fin Seccion
        //====================================




    }
}

/*
 * Thin static wrappers that build a new DL.UsuarioRepository on every call and return its
 * VerificarClave or CambiarClave result for the given alias and key unchanged.
 */
using System;

namespace GALVATIX.BL
{
    /// <summary>
    /// Clase para llevar acabo operaciones de seguridad
    /// </summary>
    public static class Seguridad
    {
        public static int Verificar(String alias, String clave)
        {
            DL.UsuarioRepository repositorio = new DL.UsuarioRepository();
            return repositorio.VerificarClave(alias, clave);
        }

        public static bool CambiarPassword(String alias, String clave)
        {
            DL.UsuarioRepository repositorio = new DL.UsuarioRepository();
            return repositorio.CambiarClave(alias, clave);
        }
    }
}

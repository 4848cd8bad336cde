namespace GALVATIX.DL
{
    public static class Enumeradores
    {
        /// <summary>
        /// Result of UsuarioRepository.VerificarClave: above 0 lets the user in, 0 asks for a new
        /// password and below 0 refuses. Maximo_Numero_Acceso_Erroneo is the count of failed
        /// sign-ins after which the user is refused.
        /// </summary>
        public enum ClaveUsuario
        {
            NoExiste = -1,
            Vencida = 0,
            Correcta = 1,
            Maximo_Numero_Acceso_Erroneo = 3
        }
    }
}

/*
 * Builds a fresh SQLite database in a new temporary folder by running the schema script, then
 * points the app domain's DataDirectory at that folder so connection strings using |DataDirectory|
 * open it.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace GALVATIX.Tests
{
    /// <summary>
    /// Makes a throwaway database from GALVATIXModel.sql and points |DataDirectory| (the
    /// connection string ReformasEntities of app.config) at it.
    /// </summary>
    public static class BaseDeDatos
    {
        public static string Nueva()
        {
            // The GUID makes each call's folder distinct, so tests never share a database file.
            string carpeta = Path.Combine(Path.GetTempPath(), "galvatix-pruebas-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            string guion = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GALVATIXModel.sql"));

            using (var conexion = new SQLiteConnection("data source=" + Path.Combine(carpeta, "galvatix.db")))
            {
                conexion.Open();
                using (var comando = new SQLiteCommand(guion, conexion))
                    comando.ExecuteNonQuery();
            }

            // This is set only after the script has run.
            AppDomain.CurrentDomain.SetData("DataDirectory", carpeta);
            return carpeta;
        }
    }
}

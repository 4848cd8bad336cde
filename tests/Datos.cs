using System;
using System.Linq;
using GALVATIX.DL;

namespace GALVATIX.Tests
{
    /// <summary>
    /// The rows that tests need before the job under test, made through the repositories on the
    /// database that |DataDirectory| points at (BaseDeDatos.Nueva or Sitio.UsarSuBaseDeDatos).
    /// Each returns the new row's ID.
    /// </summary>
    public static class Datos
    {
        /// <summary>A client in Madrid (28079), postcode 28001.</summary>
        public static int NuevoCliente(string denominacion, string nif = "12345678Z", bool activo = true)
        {
            using (var r = new ClienteRepository())
            {
                r.Insertar(nif, denominacion, activo, false, "Calle Sol 1", "28079", "28001", null, null, null, null, null, 0);
                return r.GetClientes(denominacion, "clienteID").Single(c => c.Denominacion == denominacion.Trim()).ClienteID;
            }
        }

        /// <summary>A material (type 1) billed by the unit (billing type 1).</summary>
        public static int NuevoProducto(string nombre, decimal precio, decimal coste)
        {
            using (var r = new ProductoRepository())
            {
                r.Insertar(nombre, nombre, 1, 1, precio, true, null, null, coste);
                return r.GetProductos(nombre, "productoID").Single(p => p.Nombre == nombre.Trim()).ProductoID;
            }
        }

        /// <summary>A quote made today, valid for 15 days.</summary>
        public static int NuevoPresupuesto(int clienteID, string descripcion, int descuento, string observacionesCliente = null)
        {
            using (var r = new PresupuestoRepository())
            {
                r.Insertar(clienteID, DateTime.Today, DateTime.Today.AddDays(15), descripcion, observacionesCliente, null, descuento);
                return r.GetPresupuestos(descripcion, "presupuestoID").Single(p => p.Descripcion == descripcion.Trim()).PresupuestoID;
            }
        }

        /// <summary>An invoice not issued, dated today, at the firm's IVA.</summary>
        public static int NuevaFactura(int clienteID, string descripcion, int presupuestoID = 0)
        {
            using (var r = new FacturaRepository())
            {
                r.Insertar(clienteID, DateTime.Today, 0, 0, presupuestoID, descripcion, 0, 0, null, null);
                return r.GetFacturas(descripcion, "facturaID").Single(f => f.Descripcion == descripcion.Trim()).FacturaID;
            }
        }
    }
}

/*
 * Holds one expense category row and the expenses filed under it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GALVATIX.DL
{
    public partial class Rubrica
    {
        public Rubrica()
        {
            // A new category starts with an empty set rather than null, so expenses can be added
            // at once.
            this.Gastos = new HashSet<Gasto>();
        }
    
        public int RubricaGastoID { get; set; }
        public string Descripcion { get; set; }
    
        public virtual ICollection<Gasto> Gastos { get; set; }
    }
}

/*
 * Holds one province row, keyed by a string, and the municipalities linked to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace GALVATIX.DL
{
    public partial class Provincia
    {
        public Provincia()
        {
            // A new province starts with an empty set rather than null, so municipalities can be
            // added at once.
            this.Municipios = new HashSet<Municipio>();
        }
    
        public string ProvinciaID { get; set; }
        public string Descripcion { get; set; }
        public string Matricula { get; set; }
    
        public virtual ICollection<Municipio> Municipios { get; set; }
    }
}

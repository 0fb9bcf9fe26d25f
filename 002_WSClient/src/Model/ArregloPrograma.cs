/*
 * Model class holding three private integer properties and an empty parameterless constructor.
 */
using WSClient.Common;

namespace WSClient.Model {
    public class ArregloPrograma {
        private int Idprograma { get; set; }
        private int Tieneregistro { get; set; }
        private int Funcionalidad { get; set; }
        public ArregloPrograma() {
        }
    }
}

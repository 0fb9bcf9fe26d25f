/*
 * A segment id and name holding a Galerias list that is null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
	public class SegmentoGaleria
	{
        public long IdSegmento { get; set; }
        public string NombreSegmento { get; set; }
        public List<Galeria> Galerias { get; set; }
	}
}

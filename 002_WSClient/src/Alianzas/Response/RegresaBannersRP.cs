/*
 * Reply type for RegresaBannersRQ, carrying the one banner segment it parses.
 */
using WSClient.Model;

namespace WSClient.Alianzas.Response
{
    public class RegresaBannersRP : WSClient.Response
    {
        public RegresaBannersRP() : base(true)
        {
        }

        public SegmentoGaleria SegmentoGaleria { get; set; }
    }
}

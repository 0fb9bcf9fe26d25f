/*
 * Data holder for one banner: an Int64 identifier, name, file, a start and end date, a
 * description, a link with its link type, and an order number.
 */
using System;

namespace WSClient.Model
{
    public class BannerItem
    {
        public Int64 IdBanner { get; set; }
        public String NombreBanner { get; set; }
        public String Archivo { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public String Descripcion { get; set; }
        public String Vinculo { get; set; }
        public String TipoVinculo { get; set; }
        public Int32 Orden { get; set; }
        public BannerItem() { }
    }
}

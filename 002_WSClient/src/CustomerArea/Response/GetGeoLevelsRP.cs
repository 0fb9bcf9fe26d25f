/*
 * Paged geo-level list. It exposes public fields rather than properties, unlike the other
 * responses, which matters for property-based reflection or binding.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetGeoLevelsRP : WSClient.Response
    {
        public List<GeoLevel> GeoLevelList;
        public Pagination Pagination;
        public GetGeoLevelsRP() : base(true)
        {
        }
    }
}

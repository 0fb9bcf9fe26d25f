using System.Collections.Generic;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace TalbeNex.Models
{
    public class GeoLevels
    {
        static readonly GeoLevels instance = new GeoLevels();

        private GeoLevels()
        {
        }

        static string CacheKeyGeoLevel { get; } = "GEO_LEVEL";
        static int SHIFT { get; } = 100;
        public static GeoLevels Instance => instance;

        /// <summary>
        /// Fetches all levels under a parent in pages of SHIFT rows until the reported total is
        /// covered; an error returns an empty list, which GetGeoLevels does not serve from its cache.
        /// </summary>
        public async Task<List<GeoLevel>> SearchGeoLevels(long Father, int levelID)
        {
            List<GeoLevel> geoLevels = new List<GeoLevel>();
            int initLimit = 0;
            int recordCount;
            do
            {
                var request = new GetGeoLevelsRQ
                {
                    Session = TalbeNex.Utility.LocalSave.Get("Session"),
                    FatherId = Father,
                    Level = levelID,
                    Pagination = new Pagination
                    {
                        InitLimit = initLimit,
                        RowCount = SHIFT
                    }
                };

                GetGeoLevelsRP response = await request.Send();
                if (response.AnswerCode != 0)
                    return new List<GeoLevel>();

                // With 250 records the offsets 0, 100 and 200 are requested, then the loop stops
                // at 300.
                recordCount = (int)response.Pagination.RecordsTotal;
                initLimit += SHIFT;
                geoLevels.AddRange(response.GeoLevelList);


            } while (initLimit < recordCount);

            return geoLevels;
        }

        public async Task<List<GeoLevel>> GetGeoLevels(long fatherId, int levelId)
        {

            // The key separates level and parent, so level 1 with parent 23 (GEO_LEVEL-1-23) and
            // level 12 with parent 3 (GEO_LEVEL-12-3) are kept apart.
            string cacheKey = $"{CacheKeyGeoLevel}-{levelId}-{fatherId}";
            if (!(Barrel.Current.IsExpired(cacheKey)))
            {
                // An empty cached list counts as a miss and is fetched again.
                if (Barrel.Current.Get<List<GeoLevel>>(cacheKey).Count > 0)
                {
                    return Barrel.Current.Get<List<GeoLevel>>(cacheKey);
                }
            }
            List<GeoLevel> response = await Instance.SearchGeoLevels(fatherId, levelId);
            // Whatever was fetched is cached for seven days; an empty list (none, or an error) is
            // fetched again on the next call.
            Barrel.Current.Add(key: cacheKey, data: response, expireIn: System.TimeSpan.FromDays(7));
            return response;
        }
    }
}

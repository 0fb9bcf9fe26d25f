/*
 * Fetches one static content item from the CMS service by id, passing it as the staticContentId
 * parameter of the StaticContent request and returning the result as an InfoContent.
 */
using TalbeNex.Configuration;
using TalbeNex.Rest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalbeNex.Models.Session
{
    public class DynamicInfoContent
    {
        public static async Task<InfoContent> SearchInfoContent(string contentId)
        {
            var httpHelper = new HttpHelper<InfoContent>();

            return await httpHelper.GetCMSServiceDataAsync("StaticContent", new Dictionary<string, string>()
            {
                { "staticContentId", contentId },
            });
        }
    }
}

/*
 * GetNewsRQ fetches a page of news by initLimit and rowCount; ReadNewsRQ takes one news id and
 * completes without a result.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using WSClient.Model.Enum;
using Utilities = WSClient.Common.Utilities;

namespace TalbeNex.Services
{
    public interface INewsService
    {
        Task<GetNewsRP> GetNewsRQ(int initLimit, int rowCount);
        Task ReadNewsRQ(long id);
    }
}

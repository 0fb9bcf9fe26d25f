/*
 * Exposes one async query for accumulation movements, paged by an initLimit and rowCount pair.
 */
using System.Threading.Tasks;
using WSClient.Common;
using WSClient.Model;
using WSClient.Model.Enum;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Response;
using WSClient.CustomerArea.Request;

namespace TalbeNex.Services
{
    public interface IMovementsService
    {
        Task<GetMovementsRP> GetMovementsAccumulation(int initLimit, int rowCount);
    }
}

/*
 * Asynchronous exchange operations: exchanging prizes with shipping data and listing exchanged
 * prizes and codes a page at a time by initLimit and shift. It also covers fetching dispersion
 * movements, answering a poll, delivering a prize by exchange code and cancelling a movement.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WSClient.BackOffice.Response;
using WSClient.Common;
using WSClient.Model;
using WSClient.Model.Enum;
using Utilities = WSClient.Common.Utilities;
using WSClient.CustomerArea.Response;
using WSClient.CustomerArea.Request;
using WSClient.Terminal.Response;
using WSClient.Terminal.Request;

namespace TalbeNex.Services
{
    public interface IExchangeService
    {
        Task<ExchangePrizesRP> ExchangePrizes(List<ExchangeablePrize> exchangeablePrizes, ShippingInformation shippingInformation);
        Task<GetExchangePrizesRP> GetExchangedPrizes(int initLimit, int shift);
        Task<GetExchangeCodesRP> GetExchangeCodes(int initLimit, int shift);
        Task<GetMovementsRP> GetMovementsDispersion();
        Task<AnswerPollRP> SendAnswers(long movementID, string pollID, List<QuestionsAnswers> questionsAnswers);
        Task<DeliverPrizesRP> DeliverPrizes(long campaignID, string customerID, long prizeID, string exchangeCode);
        /// <summary>
        /// Written in full so it names the BackOffice type whatever the other imported Response
        /// namespaces contain.
        /// </summary>
        Task<WSClient.BackOffice.Response.CancelTransactionByIdRP> CancelTransaction(long movementID);
    }
}

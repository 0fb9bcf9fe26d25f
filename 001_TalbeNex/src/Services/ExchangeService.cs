/*
 * Wraps the customer-area, terminal and back-office exchange requests. Each method fills a request
 * object, awaits its Send and returns the response unchanged, so callers must check success
 * themselves. Customer-area calls read the session string stored under the "Session" key, which
 * LoginService.Login writes only after a successful login. DeliverPrizes and CancelTransaction do
 * not use the stored session; they get a new terminal session or back-office token from the
 * session service on every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalbeNex.Utility;

namespace TalbeNex.Services
{
    public class ExchangeService : IExchangeService
    {
        /// <summary>
        /// Resolved once in the constructor through the Xamarin.Forms dependency service. Only the
        /// terminal and back-office methods use it.
        /// </summary>
        private readonly ISessionService sessionService;

        public ExchangeService()
        {
            sessionService = Xamarin.Forms.DependencyService.Get<ISessionService>();
        }

        #region CustomerArea
      
        //SP_MOB_E_ADD_CUST_EXCHANGE_PRIZES
        public async Task<WSClient.CustomerArea.Response.ExchangePrizesRP> ExchangePrizes(List<WSClient.Model.ExchangeablePrize> exchangeablePrizes, WSClient.Model.ShippingInformation shippingInformation)
        {
            // The session is read from local storage at call time, so this depends on Login having
            // stored one earlier. The prize list and shipping details are passed through as given.
            var requestExchange = new WSClient.CustomerArea.Request.ExchangePrizesRQ()
            {
                Session = LocalSave.Get("Session"),
                ExchangeablePrizes = exchangeablePrizes,
                ShippingInformation = shippingInformation,
            };
            return await requestExchange.Send();
        }

        //SP_MOB_E_CUSTO_GET_EXCHANGE_PRIZES
        public async Task<WSClient.CustomerArea.Response.GetExchangePrizesRP> GetExchangedPrizes(int initLimit, int shift)
        {
            // initLimit and shift go straight into the pagination fields InitLimit and RowCount.
            // No ordering is requested, unlike GetExchangeCodes.
            var request = new WSClient.CustomerArea.Request.GetExchangePrizesRQ()
            {
                Session = LocalSave.Get("Session"),
                Pagination = new WSClient.Model.Pagination() { InitLimit = initLimit, RowCount = shift },
            };
            return await request.Send();
        }

        //SP_MOB_E_GET_CUST_EXCHANGE_CODES
        public async Task<WSClient.CustomerArea.Response.GetExchangeCodesRP> GetExchangeCodes(int initLimit, int shift)
        {
            var request = new WSClient.CustomerArea.Request.GetExchangeCodesRQ()
            {
                Session = LocalSave.Get("Session"),
                Pagination = new WSClient.Model.Pagination()
                {
                    InitLimit = initLimit,
                    RowCount = shift,
                    Orders = new List<WSClient.Model.Order>()
                    {
                        new WSClient.Model.Order()
                        {
                            // Orders the codes by their movement time column with Criterial false,
                            // the same setting as the accumulation movements query. The news and
                            // prize-by-customer queries pass true.
                            ColumnName = "MOVEMENT_LOCAL_TIME_EXCHANGE_CODE",
                            Criterial = false
                        }
                    }
                }
            };
            return await request.Send();
        }
           
        //WSClient.CustomerArea.Request.GetMovementsRQ, WSClient.CustomerArea.Response.GetMovementsRP.SP_MOB_E_GET_MOVEMENTS
        public async Task<WSClient.CustomerArea.Response.GetMovementsRP> GetMovementsDispersion()
        {
            // No pagination is set, so the request carries only the stored session.
            var request = new WSClient.CustomerArea.Request.GetMovementsRQ()
            {
                Session = Utility.LocalSave.Get("Session")
            };
            return await request.Send();
        }
        #endregion

        #region Poll

        //WSClient.CustomerArea.Request, WSClient.CustomerArea.Response.AnswerPollRP, SP_MOB_E_ADD_ANSWERS_TO_MOVEMENT
        public async Task<WSClient.CustomerArea.Response.AnswerPollRP> SendAnswers(long movementID, string pollID, List<WSClient.Model.QuestionsAnswers> questionsAnswers)
        {
            var request = new WSClient.CustomerArea.Request.AnswerPollRQ()
            {
                Session = Utility.LocalSave.Get("Session"),
                MovementID = movementID,
                PollID = pollID,
                QuestionsAnswersList = questionsAnswers
            };
            return await request.Send();
        }
        #endregion

        async public Task<WSClient.Terminal.Response.DeliverPrizesRP> DeliverPrizes(long campaignID, string customerID, long prizeID, string exchangeCode)
        {
            // A terminal session is opened for every delivery. If the synchro-and-login step
            // fails, this is an empty string and the delivery request is still sent with it.
            var sessionID = await sessionService.TerminalSessionID();
            var request = new WSClient.Terminal.Request.DeliverPrizesRQ()
            {
                SessionID = sessionID,
                CampaignID = campaignID,
                CustomerID = customerID,
                PrizeID = prizeID,
                ExchangeCode = exchangeCode
            };
            return await request.Send();
        }

        async public Task<WSClient.BackOffice.Response.CancelTransactionByIdRP> CancelTransaction(long movementID)
        {
            // The back-office token comes from a synchro followed by a login. When either step
            // fails, an empty token is passed on unchanged.
            var sessionID = await sessionService.BackOfficeToken();
            var request = new WSClient.BackOffice.Request.CancelTransactionByIdRQ()
            {
                SessionID = sessionID,
                MovementID = movementID
            };
            return await request.Send();
        }
    }
}

/*
 * Paged result of sent push messages, holding a MessageSend list and the Pagination data for the
 * current page.
 */
using System.Collections.Generic;
using WSClient.Common;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetMessageSendPushRP : WSClient.Response
    {
        public List<MessageSend> MessageSendList { get; set; }
        public Pagination Pagination { get; set; }
        public GetMessageSendPushRP() : base(true)
        {
        }
    }
}

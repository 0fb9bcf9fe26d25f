/*
 * Message data with ids, a 16-bit Status and a SendingDate that stays DateTime.MinValue when
 * unset.
 */
using System;

namespace WSClient.Model
{
    public class MessageSend
    {
        public long Id { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public long PromotionId { get; set; }
        public long NewId { get; set; }
        public Int16 Status { get; set; }
        public DateTime SendingDate { get; set; }
    }
}

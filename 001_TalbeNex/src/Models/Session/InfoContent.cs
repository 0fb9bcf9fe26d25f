/*
 * Shapes a static-content reply: a code and a message, plus one nested Content record that holds
 * the content's id, type, status and body.
 */
namespace TalbeNex.Models.Session
{
    public class InfoContent
    {
        public class Content
        {
            public string StaticContentId { get; set; }
            public string StaticContentType { get; set; }
            public string StaticContentStatus { get; set; }
            public string StaticContentBody { get; set; }
        }
        public string code { get; set; }
        public string message { get; set; }
        public Content response { get; set; }
    }
}

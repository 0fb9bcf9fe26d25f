/*
 * Result of ReadNews, with no fields of its own beyond the inherited answer members.
 */
using WSClient.Common;

namespace WSClient.CustomerArea.Response
{
    public class ReadNewsRP : WSClient.Response
    {
        public ReadNewsRP() : base(true)
        {
        }
    }
}

/*
 * Requests the category list from the terminal service, optionally paged, and maps each category
 * element of the reply to a Category holding its ID and name.
 */
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.Model;
using WSClient.Terminal.Response;

namespace WSClient.Terminal.Request
{
    public class GetCategoriesRQ : TerminalRQ<GetCategoriesRP>
	{
		public Pagination Pagination { get; set; }
		#region implemented abstract members of Request

		protected override string Body()
		{
			// When Pagination is set, its toXMLString text is inserted as raw markup after the
			// session ID; when it is null, the request carries no paging. The envelope also
			// declares fid1 for TERMINAL_AREA_NS2.
			return 
				$@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.TERMINAL_AREA_NS}' xmlns:fid1='{Settings.Shared.TERMINAL_AREA_NS2}'>
                           <soapenv:Header/>
                           <soapenv:Body>
                              <fid:GetCategoriesRequest>
                                 <fid:sessionID>{SecurityElement.Escape(SessionID)}</fid:sessionID>
                                 {(Pagination != null ? Pagination.toXMLString() : "")}
                              </fid:GetCategoriesRequest>
                           </soapenv:Body>
                        </soapenv:Envelope>";
		}

		/// <summary>
		/// Only direct children named category are read, so a reply without them gives an empty
		/// list. AnswerCode is not read and keeps its default of 0, and a missing id or name
		/// element makes the task fault.
		/// </summary>
		protected override GetCategoriesRP HandleResonde(string responseString)
		{
            XDocument xDoc = XDocument.Parse(responseString);
            string ns2 = "{" + Settings.Shared.TERMINAL_AREA_NS2 + "}";
            return (
                from x in xDoc.Descendants()
                where x.Name.LocalName == "GetCategoriesResponse"
                select new GetCategoriesRP
                {
                    CategoryList = (
                        from x1 in x.Elements()
                        where x1.Name.LocalName == "category"
                        select new Category
                        {
                            Id = long.Parse(x1.Element(ns2 + "id").Value),
                            Name = x1.Element(ns2 + "name").Value
                        }).ToList()
                }
            ).First();
		}
		#endregion
	}
}

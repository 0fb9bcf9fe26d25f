/*
 * Requests the geographic levels at a given level under a parent id, optionally paged, and maps
 * the reply into a GetGeoLevelsRP holding an answer code, id/name pairs and pagination.
 * String.Format fills the namespace, session, level, parent id and pagination fragment into the
 * envelope.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
	public class GetGeoLevelsRQ : CustomerAreaRQ<GetGeoLevelsRP>
	{
		/// <summary>
		/// Level and FatherId are value types, so both are always sent; an unset property goes out
		/// as 0.
		/// </summary>
		public int Level { get; set; }

		public long FatherId { get; set; }

		public Pagination Pagination { get; set; }

		public GetGeoLevelsRQ()
		{ }

		protected override string Body()
		{
			// Placeholders {0} to {4} follow argument order; a null Pagination fills {4} with an
			// empty string.
			return String.Format(@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{0}'>
                        <soapenv:Header/>
                        <soapenv:Body>
                            <fid:GetGeoLevelsRequest>
                                <fid:session>{1}</fid:session>
                                <fid:level>{2}</fid:level>
                                <fid:fatherId>{3}</fid:fatherId>
                                {4}
                            </fid:GetGeoLevelsRequest>
                        </soapenv:Body>
                    </soapenv:Envelope>", Settings.Shared.CUSTOMER_AREA_NS, Session, Level, FatherId,
                   Pagination != null ? Pagination.toXMLString() : "");
		}

		/// <summary>
		/// GetGeoLevelsResponse is matched by local name. Its geoLevel elements are collected at
		/// any depth, each with a long id and a name. Both the response element and a pagination
		/// element are required, because their First() calls throw when either is missing.
		/// </summary>
		protected override GetGeoLevelsRP HandleResonde(string responseString)
		{
			var doc = XDocument.Parse(responseString);
			var ns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";
			return doc.Descendants().Where(x => x.Name.LocalName == "GetGeoLevelsResponse").Select(x => new GetGeoLevelsRP()
			{
				AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
				GeoLevelList = x.Descendants(ns + "geoLevel").Select(x1 => new GeoLevel
				{
					Id = long.Parse(x1.Element(ns + "id").Value),
					Name = x1.Element(ns + "name").Value,
				}).ToList(),
				Pagination = x.Descendants().Where(x1 => x1.Name.LocalName == "pagination").Select(x1 => new Pagination
				{
					InitLimit = int.Parse(x1.Element(ns + "InitLimit").Value),
					RowCount = int.Parse(x1.Element(ns + "rowCount").Value),
					RecordsTotal = int.Parse(x1.Element(ns + "recordsTotal").Value),
					ActualPage = int.Parse(x1.Element(ns + "actualPage").Value),
					TotalPages = int.Parse(x1.Element(ns + "totalPages").Value),
				}).First()
			}).First();
		}
	}
}

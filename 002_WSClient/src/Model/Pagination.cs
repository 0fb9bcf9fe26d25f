/*
 * Paging and sort options that toXMLString renders as a fid:pagination fragment for a SOAP body.
 * Each nullable number appears only when it has a value, and each Order adds one orders element.
 */
using System;
using System.Collections.Generic;
using WSClient.Extensions;

namespace WSClient.Model
{
	public class Pagination
	{
		public int? InitLimit { get; set; }
		public int? RowCount { get; set; }
        public int? RecordsTotal { get; set; }
        public int? ActualPage { get; set; }
        public int? TotalPages { get; set; }

        /// <summary>
        /// Starts empty so toXMLString can loop without a null check; assigning null makes that
        /// loop throw.
        /// </summary>
        public List<Order> Orders { get; set; } = new List<Order>();

        /// <summary>
        /// Elements come in this order: InitLimit, rowCount, orders, recordsTotal, actualPage,
        /// totalPages. Zero counts as a value, so InitLimit 0 and RowCount 20 give
        /// &lt;fid:InitLimit&gt;0&lt;/fid:InitLimit&gt; and
        /// &lt;fid:rowCount&gt;20&lt;/fid:rowCount&gt; with whitespace between them. The enclosing
        /// document must bind the fid prefix.
        /// </summary>
        public string toXMLString()
        {
            string s = @"<fid:pagination>
                        " + (InitLimit.HasValue ? String.Format("<fid:InitLimit>{0}</fid:InitLimit>", InitLimit) : "") + @"
                        " + (RowCount.HasValue ? String.Format("<fid:rowCount>{0}</fid:rowCount>", RowCount) : "");
            foreach (Order order in Orders)
            {
                s += @"<fid:orders>
                                <fid:columnName>" + order.ColumnName + @"</fid:columnName>
                                <fid:criterial>" + order.Criterial.ToLowerString() + @"</fid:criterial>
                                </fid:orders>";
                        }
            s += (RecordsTotal.HasValue ? String.Format("<fid:recordsTotal>{0}</fid:recordsTotal>", RecordsTotal) : "") + @"
                            " + (ActualPage.HasValue ? String.Format("<fid:actualPage>{0}</fid:actualPage>", ActualPage) : "") + @"
                            " + (TotalPages.HasValue ? String.Format("<fid:totalPages>{0}</fid:totalPages>", TotalPages) : "") + @"
                            </fid:pagination>";

            return s;
        }
    }
}

using System;
using WSClient;
using WSClient.Common;
using WSClient.Model;
using Xunit;

namespace TalbeNex.Tests
{
    public class WSClientRulesTests
    {
        [Fact]
        public void AnswerCodeIsReadFromAnyNamespaceAndCarriesItsMessage()
        {
            var response = new Response(true);
            response.ParseAnswerCode("<e xmlns:ns='urn:x'><ns:GetInfoResponse><ns:answerCode>67</ns:answerCode></ns:GetInfoResponse></e>");
            Assert.False(response.Success);
            Assert.Equal(67, response.AnswerCode);
            Assert.Equal(MessageDictionary.Map[67], response.Message);
        }

        [Theory]
        [InlineData("not xml")]
        [InlineData("<e><other>1</other></e>")]
        [InlineData("<e><answerCode>abc</answerCode></e>")]
        public void UnreadableReplyGives5555(string reply)
        {
            var response = new Response(true);
            response.ParseAnswerCode(reply);
            Assert.Equal(5555, response.AnswerCode);
            Assert.Equal("Sin respuesta", response.Message);
        }

        [Fact]
        public void CodeWithNoMessageThrows()
        {
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new Response(true) { AnswerCode = 123456 });
        }

        [Fact]
        public void DatesAndNumbersParse()
        {
            Assert.Equal(new DateTime(2026, 3, 4), Utilities.ParseDate("2026-03-04T23:10:00-05:00"));
            Assert.Equal(DateTime.MinValue, Utilities.ParseDate(""));
            Assert.Equal("2026-03-04", Utilities.DateFormat(new DateTime(2026, 3, 4, 15, 0, 0)));
            Assert.Equal(long.MinValue, Utilities.Savelong("12a"));
            Assert.Equal(1234.5, Utilities.ConvertDouble("1234.5"));
        }

        [Fact]
        public void PaginationWritesOnlyItsSetFieldsInOrder()
        {
            var pagination = new Pagination { InitLimit = 10, RowCount = 5 };
            pagination.Orders.Add(new Order { ColumnName = "points", Criterial = true });
            string xml = System.Text.RegularExpressions.Regex.Replace(pagination.toXMLString(), @"\s+", "");
            Assert.Equal("<fid:pagination><fid:InitLimit>10</fid:InitLimit><fid:rowCount>5</fid:rowCount><fid:orders><fid:columnName>points</fid:columnName><fid:criterial>true</fid:criterial></fid:orders></fid:pagination>", xml);
        }
    }
}

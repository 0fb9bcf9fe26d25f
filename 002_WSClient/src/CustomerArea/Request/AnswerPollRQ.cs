/*
 * Builds the SOAP envelope for an AnswerPoll call and reads the answer code back from the reply.
 * The body holds the session, movement and poll ids, then one questionsAnswers block for each
 * entry of QuestionsAnswersList. The inherited Send posts it, and on answer code 998 it refreshes
 * Session through a synchro and sends once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.CustomerArea.Response;
using WSClient.Model;

namespace WSClient.CustomerArea.Request
{
    /// <summary>
    /// Request para el método AnswerPoll del proveedor de zona customer: AnswerPollRQ
    /// </summary>

    public class AnswerPollRQ : CustomerAreaRQ<AnswerPollRP>
    {
        public Int64 MovementID { get; set; }
        public string PollID { get; set; }
        public List<QuestionsAnswers> QuestionsAnswersList { get; set; }
        public AnswerPollRQ() 
        {

        }

        protected override string Body()
        {
            string body = $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.CUSTOMER_AREA_NS}'>
                            <soapenv:Header/>
                            <soapenv:Body>
                            <fid:AnswerPollRequest>
                                <fid:sessionID>{SecurityElement.Escape(Session)}</fid:sessionID>
                                <fid:movementID>{MovementID}</fid:movementID>
                                <fid:pollID>{SecurityElement.Escape(PollID)}</fid:pollID>";

            // QuestionsAnswersList must be set before Body runs. A null list throws here, and an
            // empty one gives a request with no questionsAnswers blocks.
            foreach (QuestionsAnswers questionsAnswers in QuestionsAnswersList)
            {
                // Empty or null answer texts become self-closing elements. For example,
                // AnswerLongValue null and AnswerStringValue "Sí" with choices 3 and 5 give
                // <fid:answerLongValue/>, an escaped string element, then answerChoiceID 3 and
                // answerChoiceID 5.
                body +=
                $@"<fid:questionsAnswers>
                                    <fid:questionID>{questionsAnswers.QuestionID}</fid:questionID>
				                    {((string.IsNullOrEmpty(questionsAnswers.AnswerLongValue)) ? $@"<fid:answerLongValue/>" : $@"<fid:answerLongValue>{SecurityElement.Escape(questionsAnswers.AnswerLongValue)}</fid:answerLongValue>")}
				                    {((string.IsNullOrEmpty(questionsAnswers.AnswerStringValue)) ? $@"<fid:answerStringValue/>" : $@"<fid:answerStringValue>{SecurityElement.Escape(questionsAnswers.AnswerStringValue)}</fid:answerStringValue>")}";

                foreach (int answerChoiceID in questionsAnswers.AnswerChoiceList)
                {
                    body += $@"<fid:answerChoiceID>{answerChoiceID}</fid:answerChoiceID>";
                }

                body += "</fid:questionsAnswers>";
            }

            body += @"</fid:AnswerPollRequest>
                            </soapenv:Body>
                            </soapenv:Envelope>";

            return body;
        }
        protected override AnswerPollRP HandleResonde(string responseString)
        {
            // Takes the first element named AnswerPollResponse in any namespace. First throws if
            // there is none, and a missing or non-numeric answerCode also throws instead of
            // returning a default.
            XDocument xmldoc = XDocument.Parse(responseString);
            string xmlns = "{" + Settings.Shared.CUSTOMER_AREA_NS + "}";

            return
                (
                 from aux in xmldoc.Descendants()
                 where aux.Name.LocalName == "AnswerPollResponse"
                 select new AnswerPollRP()
                 {
                     AnswerCode = Int32.Parse(aux.Element(xmlns + "answerCode").Value)
                 }).First();
        }
    }
}

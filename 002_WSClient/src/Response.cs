/*
 * Holds the outcome common to every call: a success flag, a numeric answer code, and the message
 * that the AnswerCode setter looks up for that code.
 */
using System.Linq;
using System.Xml.Linq;

namespace WSClient
{
    public class Response
    {
        private int _answerCode;
        public bool Success { get; set; }
        public int AnswerCode {
            get { return _answerCode;  }
            set {
                _answerCode = value;
                Message = MessageDictionary.Map[_answerCode];
            }
        }
        public string Message { get; set; }

        public Response(bool success)
        {
            Success = success;
        }

		/// <summary>
		/// Takes the first element named answerCode in any namespace. Bad XML, no such element, or
		/// a non-integer value all give 5555.
		/// </summary>
		public void ParseAnswerCode(string responseString)
		{
			Success = false;
			try
			{
				XDocument xDoc = XDocument.Parse(responseString);
				AnswerCode = int.Parse (
						(from x in xDoc.Descendants() 
							where x.Name.LocalName == "answerCode"  
							select x
					).First().Value
				);
			}
			catch
			{
				AnswerCode = 5555;
			}
		}        
    }
}

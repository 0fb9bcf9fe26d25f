/*
 * Sends one SOAP call on a background task and turns the reply into a typed response. Subclasses
 * supply the URL, the envelope text, the expected success code and a parser. Send checks
 * connectivity, posts the envelope, and then either hands the raw reply to HandleResonde or, when
 * the success code is absent, builds a bare T whose answer code is read from the reply. Failures
 * before a reply arrives give fixed answer codes with Success set to false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Essentials;

namespace WSClient
{
	public abstract class Request<T> where T : Response, new()
	{
        public CultureInfo Provider = CultureInfo.CreateSpecificCulture("es-MX");

		protected abstract string Url();

		protected abstract string Body();

		/// <summary>
		/// Runs only when the success code text was found in the reply. An exception here is not
		/// caught, so the returned task faults.
		/// </summary>
		protected abstract T HandleResonde(string responseString);

		protected abstract int SuccessCode();

		public Task<T> Send()
		{
			Task<T> task = new Task<T> (() => 
			{
				if (Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet) 
				{
					T toReturn = new T ();
					toReturn.AnswerCode = 4444;
					toReturn.Success = false;
					return toReturn;
				}
				string responseString;
				try 
				{                    
                    XmlDocument soapEnvelopeXml = new XmlDocument ();
					// Parsing Body here puts malformed envelope text on the same 1111 path as a
					// failed call.
					soapEnvelopeXml.LoadXml (Body ());
					responseString = this.CallWebService (soapEnvelopeXml);
				}
				catch 
				{
					T toReturn = new T ();
					toReturn.AnswerCode = 1111;
					toReturn.Success = false;
					return toReturn;
				}
				// A plain text test for the whole success code between the answerCode tags. For
				// success code 0 it looks for "answerCode>0<", so 50 is not taken for 0.
				if (!responseString.Contains (string.Format ("answerCode>{0}<", this.SuccessCode ()))) 
				{
					T toReturn = new T ();
					toReturn.ParseAnswerCode (responseString);
					return toReturn;
				}
				return HandleResonde(responseString);
			});
			task.Start ();
			return task;
		}

		private string CallWebService(XmlDocument soapEnvelopeXml)
		{
			string url = this.Url ();
			HttpWebRequest webRequest = this.CreateWebRequest(url);
			this.InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);
			IAsyncResult asyncResult = webRequest.BeginGetResponse(null, null);
			// Blocks this worker thread until the reply arrives. EndGetResponse throws for HTTP
			// error statuses, and the catch in Send turns that into 1111.
			asyncResult.AsyncWaitHandle.WaitOne();
			string result;
			using (WebResponse webResponse = webRequest.EndGetResponse(asyncResult))
			{
				using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream()))
				{
					result = streamReader.ReadToEnd();
				}
			}
			return result;
		}

		private HttpWebRequest CreateWebRequest(string url)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create (url);
			httpWebRequest.Headers.Add ("SOAPAction", "");
			httpWebRequest.ContentType = "text/xml;charset=UTF-8";
			httpWebRequest.Accept = "text/xml";
			httpWebRequest.Method = "POST";
			return httpWebRequest;
		}

		private void InsertSoapEnvelopeIntoWebRequest(XmlDocument soapEnvelopeXml, HttpWebRequest webRequest)
		{
			// The request stream must be closed before BeginGetResponse, which is why
			// CallWebService runs this step first.
			using (Stream stream = webRequest.GetRequestStream())
			{
				soapEnvelopeXml.Save(stream);
			}
		}
	}
}

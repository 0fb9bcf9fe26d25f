/*
 * Fetches JSON from two back ends and deserializes it into T. GetCMSServiceDataAsync sends an
 * authenticated GET to the configured CMS URL, names the service in a Service-Name header and
 * passes the request dictionary as query parameters. GetRestServiceData synchronously POSTs the
 * dictionary as a JSON body to the login service endpoint. Both use HTTP Basic authentication with
 * credentials from Config.Shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using TalbeNex.Configuration;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace TalbeNex.Rest
{
    public class HttpHelper<T>
    {
        public HttpHelper()
        {
        }

        public async Task<T> GetCMSServiceDataAsync(string serviceName, Dictionary<string, string> request)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // With no internet access no request is made; callers get a T built from a
                // success-false object, so any success member reads false.
                return JsonConvert.DeserializeObject<T>("{\"success\":false}");
            }

            using HttpClient httpClient = new HttpClient();

            UriBuilder uriBuilder = new UriBuilder(Config.Shared.CMS_URL);
            // Aggregate throws on an empty sequence, hence the guard; e.g. {a: 1, b: 2} becomes
            // the query a=1&b=2.
            if (request.Count > 0)
            {
                uriBuilder.Query = request.Select(x => x.Key + "=" + x.Value).Aggregate((s1, s2) => s1 + "&" + s2);
            }

            // The Basic credentials are username:password, encoded as ASCII and then Base64.
            byte[] byteArray = System.Text.Encoding.ASCII.GetBytes($"{Config.Shared.CMS_USERNAME}:{Config.Shared.CMS_PASSWORD}");

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
            httpClient.DefaultRequestHeaders.Add("Service-Name", serviceName);
            httpClient.DefaultRequestHeaders.Add("Platform-Consumer", "2");

            using HttpResponseMessage httpResponse = await httpClient.GetAsync(uriBuilder.Uri);

            var contentString = await httpResponse.Content.ReadAsStringAsync();

            if (serviceName == "Menus")
            {
				// For Menus, every [] in the body becomes null, so empty arrays deserialize as
				// null instead of as empty collections.
				contentString = contentString.Replace("[]", "null");
            }

            return JsonConvert.DeserializeObject<T>(contentString);
        }

        public T GetRestServiceData(Dictionary<string, string> request)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(Config.Shared.LOGIN_SERVICE_ENDPOINT);

            webRequest.ContentType = "text/json";
            webRequest.Method = "POST";

            byte[] byteArray = System.Text.Encoding.ASCII.GetBytes($"{Config.Shared.LOGIN_SERVICE_USERNAME}:{Config.Shared.LOGIN_SERVICE_PASSWORD}");
            webRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(byteArray));

            using (var sw = new StreamWriter(webRequest.GetRequestStream()))
            {
                // The dictionary serializes as a flat JSON object of string keys and values.
                string json = JsonConvert.SerializeObject(request);
                sw.Write(json);
            }

            Stream responseStream;
            try
            {
                responseStream = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();
            }
            catch (WebException e)
            {
                // No response at all (timeout, DNS failure, dropped connection): an object with
                // every field unset, so callers see a failure instead of an exception.
                if (e.Response == null)
                    return JsonConvert.DeserializeObject<T>("{}");
                // An HTTP error status still carries a response, and its body is deserialized like
                // a success, so the server's error payload reaches the caller.
                responseStream = e.Response.GetResponseStream();
            }

            using (var sr = new StreamReader(responseStream))
            {
                return JsonConvert.DeserializeObject<T>(sr.ReadToEnd());
            }
        }
    }
}

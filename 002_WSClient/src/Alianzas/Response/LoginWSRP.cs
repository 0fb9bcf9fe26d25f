/*
 * Reply type for the Alianzas login, adding a token, the terms and privacy texts, and their URLs.
 */
namespace WSClient.Alianzas.response
{
    public class LoginWSRP : WSClient.Response
    {
        public LoginWSRP() : base(true)
        {
            
        }

        public string Token { get; set; }

        public string TerminosyCondiciones { get; set; }

        public string AvisoPrivacidad { get; set; }

        public string UrlTerminos { get; set; }

        public string UrlPrivacidad { get; set; }
    }
}

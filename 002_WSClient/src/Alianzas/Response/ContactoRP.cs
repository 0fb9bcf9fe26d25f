/*
 * Reply type for the Alianzas contact call, carrying no fields beyond Response.
 */
namespace WSClient.Alianzas.response
{
    public class ContactoRP : WSClient.Response
    {
        public ContactoRP() : base(true)
        {
        }
    }
}

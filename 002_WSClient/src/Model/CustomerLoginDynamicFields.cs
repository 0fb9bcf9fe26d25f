/*
 * Id and Value pair with a string Id, used as the item type of
 * CustomerLogin.CustomerDynamicFields.
 */
namespace WSClient.Model
{
    public class CustomerLoginDynamicFields
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}

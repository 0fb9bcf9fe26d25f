/*
 * Id and Name pair; the long Id matches the type of the long? Country on CustomerPersonalInfo.
 */
namespace WSClient.Model
{
    public class Country
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}

/*
 * Keeps a raw int Flags beside five booleans; the class computes neither from the other, so each
 * is set independently.
 */
namespace WSClient.Model
{
    public class CustomerAreaFlags
    {
        public int Flags { get; set; }
        public bool UseWeb { get; set; }
        public bool UseAndroid { get; set; }
        public bool UseiOS { get; set; }
        public bool UseJME { get; set; }
        public bool UseBB { get; set; }
    }
}

/*
 * An integer Idsegmento paired with a Segmento string.
 */
namespace WSClient.Model
{
    public class SegmentItem
    {
        public int Idsegmento { get; set; }

        public string Segmento { get; set; }
    }
}

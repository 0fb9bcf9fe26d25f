/*
 * One category's weight entry: its own id, the category id, and double point and unit values.
 */
namespace WSClient.Model {
    public class CategoryWeight {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public double PvPoints { get; set; }
        public double PvUnits { get; set; }

        public CategoryWeight() {

        }
    }
}

/*
 * Declares one operation that sets a badge to a given quantity.
 */
namespace TalbeNex.Services
{
    public interface IBadgeService
    {
        void SetBadgeValue(int quantity);
    }
}

/*
 * Checks the cart rules of LocalDataBase when two instances, one for the holder and one for a view
 * model, work over the same store. A row written through one instance is read, counted and removed
 * through the other.
 */
using System.Linq;
using TalbeNex.Models;
using TalbeNex.Utility;
using Xunit;

namespace TalbeNex.Tests
{
    /// <summary>
    /// LocalDataBase's rules over the process's one object store, as the view models share it.
    /// </summary>
    public class LocalStoreTests
    {
        [Fact]
        public void CartRowsAreSharedCountedAndRemoved()
        {
            LocalDataBase holder = new LocalDataBase(), viewModel = new LocalDataBase();
            // The store lives for the whole process, so the cart is emptied before rows are added.
            holder.RemovePrizeCart();
            holder.AddToCart(new PrizeCartRO { Id = 101, PrizeCode = "P-101", Quantity = 1 });
            // Adding the same id again gives one row with quantity 2 (1 + 1), not a second row.
            holder.AddToCart(new PrizeCartRO { Id = 101, PrizeCode = "P-101", Quantity = 1 });
            holder.AddToCart(new PrizeCartRO { Id = 107, PrizeCode = "P-107", Quantity = 1 });

            var row = viewModel.GetPrizeCart().Single(r => r.Id == 101);
            Assert.Equal(2, row.Quantity);
            // Removing the row drops the whole line, quantity 2 included, while 107 stays.
            viewModel.RemoveToCart(row);
            Assert.False(holder.ValidateExistenceInPrizeCart(101));
            Assert.True(holder.ValidateExistenceInPrizeCart(107));
            viewModel.RemovePrizeCart();
            Assert.Empty(holder.GetPrizeCart());
        }
    }
}

/*
 * Shared entry point for the customer's wish list. SearchWishList fetches the list through the
 * login service and saves it to the local database, while GetWishList and AddToWhishModal only
 * read from and write to that database.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalbeNex.Services;
using TalbeNex.Utility;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;

namespace TalbeNex.Models
{
    public class WishHolder
    {
        public static WishHolder Shared { get; } = new WishHolder();

        private readonly LocalDataBase localDB;
        private readonly ILoginService loginService;

        private WishHolder()
        {
            localDB = new LocalDataBase();
            loginService = DependencyService.Get<ILoginService>();
        }

        public async Task SearchWishList()
        {
            GetWishlistRP response = await loginService.GetWishList();
            if (!response.Success)
                return;

            // Runs only on success, so a failed fetch leaves the stored list as it was.
            localDB.SaveWishList(response.PrizeList);
        }

        public List<PrizeWishListRO> GetWishList()
        {
            return localDB.GetWishList();
        }

        public void AddToWhishModal(PrizeWishListRO item)
        {
            localDB.AddToWishListModal(item);
        }
    }
}

/*
 * Shared in-memory cache of prize data for the customer area, filled by network calls and read
 * through the single Shared instance. SearchCategories loads the enabled catalogs into
 * PrizeCategoriesGallery, and every prize search keeps only prizes whose catalog id is in that
 * gallery, so it must run first. SearchPrizes pages through the customer's prizes, builds a
 * two-level category tree from them and stores both in the MonkeyCache barrel for one hour. The
 * outstanding, seasonal and most-redeemed searches each make one request and append to their own
 * list without emptying it first. The SetWist methods then flag prizes found in a wish list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalbeNex.Converters;
using TalbeNex.Services;
using TalbeNex.Utility;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;

namespace TalbeNex.Models
{
    public class PrizesHolder
    {
        /// <summary>
        /// The constructor is private, so every caller shares these lists through this one
        /// instance.
        /// </summary>
        public static PrizesHolder Shared { get; } = new PrizesHolder();

        /// <summary>
        /// Barrel key under which SearchPrizes stores PrizeCategories as an object.
        /// </summary>
        public static string CacheCKey { get; } = "CATALOG_KEY";
        /// <summary>
        /// Barrel key under which SearchPrizes stores Prizes as a JSON string.
        /// </summary>
        public static string CachePKey { get; } = "PRIZES_KEY";

        private readonly IPrizesService prizesService;

        public List<PrizeCategoryRO> PrizeCategories { get; } = new List<PrizeCategoryRO>();
        public List<PrizeRO> Prizes { get; } = new List<PrizeRO>();
        /// <summary>
        /// Enabled catalogs from SearchCategories; their ids are the filter each prize search
        /// applies to a prize's IdCatalog.
        /// </summary>
        public List<WSClient.Model.Catalog> PrizeCategoriesGallery { get; } = new List<WSClient.Model.Catalog>();
        public List<PrizeRO> PrizesOutstading { get; } = new List<PrizeRO>();
        public List<PrizeRO> PrizesSeasson { get; } = new List<PrizeRO>();
        public List<PrizeRO> PrizesOffer { get; } = new List<PrizeRO>();
        public List<PrizeRO> PrizesRedeemed { get; } = new List<PrizeRO>();

        private PrizesHolder()
        {
            // Resolved once, when Shared is first created, so the service must be registered
            // before PrizesHolder is first touched.
            prizesService = DependencyService.Get<IPrizesService>();
        }

        /// <summary>
        /// Fills Prizes and PrizeCategories. Returns true without any request once prizes
        /// exist, so a second load needs Clear first. Reads PrizeCategoriesGallery, so
        /// SearchCategories must run before it or every prize is filtered out.
        /// </summary>
        public async Task<bool> SearchPrizes()
        {
            if (Prizes.Count > 0)
                return true;

            // The full category list is only used later to look up parent categories; if it fails,
            // no prize page is requested at all.
            GetPrizesCategoriesRP responseCategories = await prizesService.GetPrizesCategories();
            if (!responseCategories.Success)
                return false;

            // Pages of 100: requests start at 0, 100, 200, ... until the offset reaches the
            // server's total. The first page is always requested; recordsTotal stays 0 until a
            // page succeeds.
            int SHIFT = 100;
            int recordsTotal = 0;
            int initLimit = 0;

            Dictionary<long, List<IPickerObjectSelected>> subCategoryList = new Dictionary<long, List<IPickerObjectSelected>>();
            do
            {
                GetPrizesByCustomerRP response = await prizesService.GetPrizesByCustomer(initLimit, SHIFT);
                // The offset advances before the success check, so a failed page is skipped rather
                // than retried; when the first page fails, recordsTotal is still 0 and the loop ends.
                initLimit += SHIFT;
                if (!response.Success)
                    continue;

                // Refreshed on every successful page. Example with 250 records: pages start at 0,
                // 100 and 200, after which initLimit is 300, which is not below 250, and the loop
                // ends.
                recordsTotal = response.Pagination.RecordsTotal.Value;

                // Keeps prizes from enabled catalogs only; an empty gallery removes every prize on
                // the page.
                List<WSClient.Model.PrizeCustomer> allPrize = response.PrizeList.FindAll(it => PrizeCategoriesGallery.Any(catalog => catalog.Id == it.IdCatalog));
                // Keeps prizes that are in stock and enabled; PrizeRequetToModel applies the stock
                // check again before conversion.
                Prizes.AddRange(PrizeRequetToModel(allPrize.Where(x => x.Stock > 0 && x.Flags.Enabled).ToList()));
                
            } while (initLimit < recordsTotal);

            // Groups the kept prizes by category id and builds one category per group from the
            // first prize's category, so each category is handled once however many prizes share
            // it. Prizes without a category are left out of the grouping but stay in Prizes.
            foreach (var category in Prizes.FindAll(it => it.Category != null).GroupBy(p => p.Category.Id, (key, g) => new WSClient.Model.PrizeCategory { Id = g.First().Category.Id, Description = g.First().Category.Description, Order = g.First().Category.Order, IdFather = g.First().Category.IdFather, ImageFile = g.First().Category.ImageFile, Flags = new WSClient.Model.PrizeCategoryFlag() { Enabled = g.First().Category.Flags.Enabled } }))
            {
                // Disabled categories get no entry, although their prizes remain in Prizes.
                if (!category.Flags.Enabled)
                    continue;

                // A non-zero IdFather marks a child category: it is collected under its parent's
                // id, and the parent itself is taken from the full category list.
                if(category.IdFather != 0)
                {
                    PrizeCategoryRO pcChild = new PrizeCategoryRO()
                    {
                        Id = category.Id,
                        Description = category.Description,
                        Order = category.Order,
                        Father = false,
                        ImagePath = category.ImageFile,
                        ParentId = category.IdFather,
                        subPrizeCategories = null
                    };

                    // Appends to the parent's existing child list or starts a new one, so every
                    // child of a parent ends up in one list.
                    if(subCategoryList.ContainsKey(category.IdFather))
                    {
                        List<IPickerObjectSelected> catList = subCategoryList[category.IdFather];
                        catList.Add(pcChild);
                        subCategoryList[category.IdFather] = catList;
                    }else
                    {
                        List<IPickerObjectSelected> catList = new List<IPickerObjectSelected>();
                        catList.Add(pcChild);
                        subCategoryList.Add(category.IdFather, catList);
                    }

                    // The parent is added once. If it is missing from the full list or disabled,
                    // it gets no entry, and the children collected for it are never attached in
                    // the loop below.
                    if(PrizeCategories.Find(it => it.Id == category.IdFather) == null)
                    {
                        WSClient.Model.PrizeCategory fatherCategory = responseCategories.CategoryList.Find(it => it.Id == category.IdFather && it.Flags.Enabled);
                        if(fatherCategory != null)
                        {
                            PrizeCategoryRO pcFather = new PrizeCategoryRO()
                            {
                                Id = fatherCategory.Id,
                                Description = fatherCategory.Description,
                                Father = true,
                                ImagePath = fatherCategory.ImageFile,
                                Order = fatherCategory.Order,
                            };
                            PrizeCategories.Add(pcFather);
                        }
                    }
                }
                else
                if (PrizeCategories.Find(it => it.Id == category.Id) == null)
                {
                    PrizeCategoryRO prizeCategoryRO = new PrizeCategoryRO()
                    {
                        Id = category.Id,
                        Description = category.Description,
                        Father = true,
                        ImagePath = category.ImageFile,
                        Order = category.Order,
                    };
                    PrizeCategories.Add(prizeCategoryRO);
                }
            }

            // Children are attached only after all categories exist, so the order of the groups
            // above does not matter. Example: child 12 with parent 3 gives category 3 HasSoons =
            // true and a child list holding 12.
            foreach (KeyValuePair<long, List<IPickerObjectSelected>> entry in subCategoryList )
            {
                int firstIndex = PrizeCategories.FindIndex(it => it.Id == entry.Key);
                if(firstIndex >= 0)
                {
                    PrizeCategories[firstIndex].HasSoons = true;
                    PrizeCategories[firstIndex].subPrizeCategories = entry.Value;
                }
            }

            // Prizes go into the barrel as JSON and categories as objects, both expiring after one
            // hour.
            var jsonP = JsonConvert.SerializeObject(Prizes);
            Barrel.Current.Add(key: CachePKey, data: jsonP, expireIn: TimeSpan.FromHours(1));
            Barrel.Current.Add(key: CacheCKey, data: PrizeCategories, expireIn: TimeSpan.FromHours(1));

            return true;
        }

        /// <summary>
        /// The gallery is emptied before the request, so a failed request leaves it empty, and
        /// every later prize search then filters out all prizes.
        /// </summary>
        public async Task SearchCategories()
        {
            PrizeCategoriesGallery.Clear();
            GetCatalogsByCustomerRQ request = new GetCatalogsByCustomerRQ
            {
                Session = LocalSave.Get("Session")
            };
            GetCatalogsByCustomerRP response = await request.Send();
            if (!response.Success)
                return;

            // Only catalogs whose Enable flag equals true are kept.
            foreach (WSClient.Model.Catalog catalog in response.Catalogs)
                if (catalog.Flags.Enable == true)
                    PrizeCategoriesGallery.Add(catalog);
        }

        /// <summary>
        /// Requests a single page of up to 100 outstanding prizes; there is no further paging.
        /// </summary>
        public async Task<bool> SearchPrizesOutstanding()
        {
            GetPrizesRQ request = new GetPrizesRQ
            {
                Session = LocalSave.Get("Session"),
                OnlyOutstandingPrize = true,
                Pagination = new WSClient.Model.Pagination { InitLimit = 0, RowCount = 100 }
            };

            GetPrizesRP response = await request.Send();
            if (!response.Success)
                return false;

            List<WSClient.Model.PrizeCustomer> allPrize = response.PrizeList.FindAll(it => PrizeCategoriesGallery.Any(catalog => catalog.Id == it.IdCatalog));
            PrizesOutstading.AddRange(PrizeRequetToModel(allPrize));
            return true;
        }

        /// <summary>
        /// Requests only the first 30 seasonal prizes.
        /// </summary>
        public async Task<bool> SearchPrizesSeasson()
        {
            GetPrizesRQ request = new GetPrizesRQ
            {
                Session = LocalSave.Get("Session"),
                OnlySeasonal = true,
                Pagination = new WSClient.Model.Pagination { InitLimit = 0, RowCount = 30 }
            };

            GetPrizesRP response = await request.Send();
            if (!response.Success)
                return false;

            List<WSClient.Model.PrizeCustomer> allPrize = response.PrizeList.FindAll(it => PrizeCategoriesGallery.Any(catalog => catalog.Id == it.IdCatalog));
            PrizesSeasson.AddRange(PrizeRequetToModel(allPrize));
            return true;
        }

        /// <summary>
        /// Requests the first 30 prizes with FilterKindSeenAndRedeemed = 2 and LastDays = 30,
        /// filtered by gallery like the other searches.
        /// </summary>
        public async Task<bool> SearchPrizesMoreRedeemed()
        {
            GetPrizesRQ request = new GetPrizesRQ
            {
                Session = LocalSave.Get("Session"),                
                FilterKindSeenAndRedeemed = 2,
                LastDays = 30,
                Pagination = new WSClient.Model.Pagination { InitLimit = 0, RowCount = 30 }
            };

            GetPrizesRP response = await request.Send();
            if (!response.Success)
                return false;

            List<WSClient.Model.PrizeCustomer> allPrize = response.PrizeList.FindAll(it => PrizeCategoriesGallery.Any(catalog => catalog.Id == it.IdCatalog));
            PrizesRedeemed.AddRange(PrizeRequetToModel(allPrize));
            return true;
        }

        /// <summary>
        /// Drops prizes with no stock and converts the rest with ModelConverter; for the
        /// outstanding, seasonal and redeemed searches this is the only stock filter.
        /// </summary>
        private List<PrizeRO> PrizeRequetToModel(List<WSClient.Model.PrizeCustomer> prizeCustomerList)
        {
            return prizeCustomerList.FindAll(it => it.Stock > 0).ConvertAll(ModelConverter.PrizeCustomerToPrizeModel);
        }

        /// <summary>
        /// Flags each prize in Prizes whose Id matches a wish-list entry's Id; entries with no
        /// match are ignored. Flags are only ever set here, never cleared, so a prize stays flagged
        /// until the lists are reloaded.
        /// </summary>
        public void SetWistList(List<PrizeWishListRO> wishList)
        {
            foreach (PrizeWishListRO preWish in wishList)
            {
                PrizeRO PrizeObject = Prizes.Find(it => it.Id == preWish.Id);
                if (PrizeObject == null)
                    continue;
                PrizeObject.IsWishList = true;
            }
        }

        /// <summary>
        /// Same matching as SetWistList, applied to PrizesOutstading.
        /// </summary>
        public void SetWistOutstadingList(List<PrizeWishListRO> wishList)
        {
            foreach (PrizeWishListRO preWish in wishList)
            {
                PrizeRO PrizeObject = PrizesOutstading.Find(it => it.Id == preWish.Id);
                if (PrizeObject == null)
                    continue;
                PrizeObject.IsWishList = true;
            }
        }

        /// <summary>
        /// Same matching as SetWistList, applied to PrizesSeasson.
        /// </summary>
        public void SetWistPrizesSeassonList(List<PrizeWishListRO> wishList)
        {
            foreach (PrizeWishListRO preWish in wishList)
            {
                PrizeRO PrizeObject = PrizesSeasson.Find(it => it.Id == preWish.Id);
                if (PrizeObject == null)
                    continue;
                PrizeObject.IsWishList = true;
            }
        }

        /// <summary>
        /// Same matching as SetWistList, applied to PrizesRedeemed.
        /// </summary>
        public void SetWistPrizesRedeemedList(List<PrizeWishListRO> wishList)
        {
            foreach (PrizeWishListRO preWish in wishList)
            {
                PrizeRO PrizeObject = PrizesRedeemed.Find(it => it.Id == preWish.Id);
                if (PrizeObject == null)
                    continue;
                PrizeObject.IsWishList = true;
            }
        }

        /// <summary>
        /// Empties every list so the next Search calls reload; SearchPrizes otherwise returns early
        /// on existing prizes.
        /// </summary>
        public void Clear()
        {
            PrizeCategories.Clear();
            Prizes.Clear();
            PrizeCategoriesGallery.Clear();
            PrizesOutstading.Clear();
            PrizesSeasson.Clear();
            PrizesOffer.Clear();
            PrizesRedeemed.Clear();
        }
    }
}

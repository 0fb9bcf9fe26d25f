/*
 * Keeps offline copies of gift cards, the wish list, the prize cart and pending prize polls in a
 * Realm database, mapping server models to Realm objects. Each Save method wipes its object type
 * and re-inserts the given list in one write transaction, so after Commit the store mirrors
 * exactly that list. The other methods add, remove or change single managed objects, each between
 * its own BeginWrite and Commit. Each instance opens its own Realm, and all writes share the
 * transaction field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeNex.Configuration;
using TalbeNex.Models;
using Realms;
using WSClient.Model;

namespace TalbeNex.Utility
{
    public class LocalDataBase
    {
        readonly Realm conexionRealm;
        /// <summary>
        /// Holds only the latest write transaction. Every write method overwrites it and commits
        /// before returning.
        /// </summary>
        Transaction transaction;


        public LocalDataBase()
        {
            // ShouldDeleteIfMigrationNeeded makes Realm delete the whole local file when the
            // object schema changes instead of migrating it. Every cached list is then empty until
            // it is saved again.
            var config = new RealmConfiguration()
            {
                ShouldDeleteIfMigrationNeeded = true
            };
            // A Realm instance is confined to the thread that opened it, so this object should be
            // used on that thread.
            conexionRealm = Realm.GetInstance(config);
        }

        public void SavePrizeCategories(List<PrizeCategory> prizeCategoryList)
        {
        }

        public List<PrizeCategoryRO> GetPrizeCategories()
        {
            return new List<PrizeCategoryRO>();
        }

        public void SaveGiftCards(List<CatalogET> giftCardList)
        {
            transaction = conexionRealm.BeginWrite();
            // Clearing first means gift cards absent from the new list do not survive the save.
            conexionRealm.RemoveAll<GiftCardRO>();
            foreach (var item in giftCardList)
            {
                // Only the first category's id, points and units are copied onto the card; any
                // further categories are dropped.
                var category = item.CategoryList.FirstOrDefault();

                var giftCardRO = new GiftCardRO
                {
                    Id = item.Id,
                    CategoryId = category.Id,
                    PvPoints = category.PvPoints,
                    PvUnits = category.PvUnits,
                    LowerPointsLimit = item.LowerPointsLimit,
                    UpperPointsLimit = item.UpperPointsLimit,
                };
                conexionRealm.Add(giftCardRO, update: false);
            }
            transaction.Commit();
        }

        public GiftCardRO GetGiftCard(int id)
        {
            // Returns null when no card has this id.
            return conexionRealm.All<GiftCardRO>().FirstOrDefault(x => x.Id == id);
        }

        public bool ValidateGiftCard(int id) => conexionRealm.All<GiftCardRO>().Any(x => x.Id == id);

        public void SaveWishList(List<PrizeWishList> prizeList)
        {
            transaction = conexionRealm.BeginWrite();
            conexionRealm.RemoveAll<PrizeWishListRO>();
            foreach (var item in prizeList)
            {
                var wishListRO = new PrizeWishListRO
                {
                    Id = item.Id,
                    Code = item.Code,
                    CatalogId = item.CatalogId,
                    Name = item.Name,
                    Description = item.Description,
                    PathImage = string.IsNullOrEmpty(item.PathImage) ? "img_premios_loading.png" : Config.Shared.UrlServer + item.PathImage,
                    Points = item.Points,
                    MoneyValue = item.MoneyValue,
                };
                conexionRealm.Add(wishListRO, update: false);
            }
            transaction.Commit();
        }

        public List<PrizeWishListRO> GetWishList()
        {
            return conexionRealm.All<PrizeWishListRO>().ToList();
        }

        public void AddToWishListModal(PrizeWishListRO prizeWishList)
        {
            // Properties of a managed Realm object can only change inside a write transaction,
            // which is why the assignments sit between BeginWrite and Commit.
            transaction = conexionRealm.BeginWrite();
            prizeWishList.ShowInModal = true;
            prizeWishList.EnoughPoints = true;
            transaction.Commit();
        }

        public void DisableEnoughPoints(PrizeWishListRO prizeWishList)
        {
            transaction = conexionRealm.BeginWrite();
            prizeWishList.EnoughPoints = false;
            transaction.Commit();
        }

        public void RemoveToWishList(PrizeWishListRO prizeWishList)
        {
            // The id is read before removal because a removed Realm object becomes invalid and its
            // properties can no longer be read. The saved id then clears IsWishList on the
            // matching prize in PrizesHolder.
            var idPrizeRO = prizeWishList.Id;
            transaction = conexionRealm.BeginWrite();
            conexionRealm.Remove(prizeWishList);
            transaction.Commit();

            var prize = PrizesHolder.Shared.Prizes.Find(x => x.Id == idPrizeRO);
            if (prize != null)
                prize.IsWishList = false;
        }

        public bool ValidateExistenceInWishList(long id)
        {
            return conexionRealm.All<PrizeWishListRO>().Any(x => x.Id == id);
        }

        public void AddPrizeToWishList(PrizeRO prize)
        {
            transaction = conexionRealm.BeginWrite();
            prize.IsWishList = true;
            // The record is inserted only when no record with this id exists, so calling this
            // twice still leaves a single wish-list entry. Unlike SaveWishList, PathImageAbsolute
            // is used without prefixing, and the fallback image is a different bundled name.
            if (!conexionRealm.All<PrizeWishListRO>().Any(x => x.Id == prize.Id))
            {
                var wishListRO = new PrizeWishListRO
                {
                    Id = prize.Id,
                    Code = prize.PrizeCode,
                    CatalogId = prize.IdCatalog,
                    Name = prize.Name,
                    Description = prize.Description,
                    PathImage = string.IsNullOrEmpty(prize.PathImageAbsolute) ? "default_premio.png" : prize.PathImageAbsolute,
                    Points = prize.Points,
                    MoneyValue = prize.MoneyValue,
                };
                conexionRealm.Add(wishListRO, update: false);
            }
            transaction.Commit();
        }

        public void RemovePrizeToWishList(PrizeRO prize)
        {
            transaction = conexionRealm.BeginWrite();
            prize.IsWishList = false;
            // A prize with no wish-list record is tolerated; only its flag is cleared.
            var prizeWishListRO = conexionRealm.All<PrizeWishListRO>().FirstOrDefault(x => x.Id == prize.Id);
            if (prizeWishListRO != null)
                conexionRealm.Remove(prizeWishListRO);
            transaction.Commit();
        }

        public void AddToCart(PrizeCartRO prizeCart)
        {
            transaction = conexionRealm.BeginWrite();
            // If an entry with the same id exists, its quantity goes up by one and the passed
            // object is not stored. Otherwise the passed object is added with the Quantity it
            // already has and becomes managed.
            var cart = conexionRealm.All<PrizeCartRO>().FirstOrDefault(x => x.Id == prizeCart.Id);
            if (cart != null)
            {
                cart.Quantity++;
            }
            else
            {
                conexionRealm.Add(prizeCart, update: false);
            }
            transaction.Commit();
        }

        public void UpdateTotalPrizeCart(PrizeCartRO prizeCart, int quantity)
        {
            transaction = conexionRealm.BeginWrite();
            // Sets an absolute quantity, not an increment. The change persists only if prizeCart
            // is a managed object, such as one returned by GetPrizeCart.
            prizeCart.Quantity = quantity;
            transaction.Commit();
        }

        public void RemoveToCart(PrizeCartRO prize)
        {
            transaction = conexionRealm.BeginWrite();
            conexionRealm.Remove(prize);
            transaction.Commit();
        }

        public List<PrizeCartRO> GetPrizeCart()
        {
            // ToList copies the live results into a fixed list, but the objects in it stay managed
            // and keep reflecting later writes.
            return conexionRealm.All<PrizeCartRO>().ToList();
        }

        public void RemovePrizeCart()
        {
            transaction = conexionRealm.BeginWrite();
            conexionRealm.RemoveAll<PrizeCartRO>();
            transaction.Commit();
        }

        public bool ValidateExistenceInPrizeCart(long id)
        {
            return conexionRealm.All<PrizeCartRO>().Any(x => x.Id == id);
        }

        public void SavePrizePolls(List<PrizeExchangePrize> prizeList)
        {
            transaction = conexionRealm.BeginWrite();
            // Every stored poll is replaced. Each exchange prize gets its own copies of its
            // delivery movement and its poll, including questions and choices.
            conexionRealm.RemoveAll<PrizeExchangePrizeRO>();
            foreach (var item in prizeList)
            {
                var prizePollsRO = new PrizeExchangePrizeRO
                {
                    Id = item.Id,
                    Name = item.Name,
                    MovementDeliver = new MovementRO
                    {
                        Id = item.MovementDeliver.Id,
                        Campaign = item.MovementDeliver.Campaign,
                        Terminal = item.MovementDeliver.Terminal,
                    },
                    PollsDeliver = new PollRO
                    {
                        Id = item.PollsDeliver.Id,
                        Title = item.PollsDeliver.Title,
                        DateTo = item.PollsDeliver.DateTo,
                        DateFrom = item.PollsDeliver.DateFrom,
                        UrlImage = item.PollsDeliver.UrlImage,
                        EffectiveDays = item.PollsDeliver.EffectiveDays,
                    }
                };

                // Questions are appended sorted by OrderToShow, so the Realm list keeps display
                // order.
                foreach (var question in item.PollsDeliver.Questions.OrderBy(x => x.OrderToShow))
                {
                    var questionRO = new QuestionRO
                    {
                        Id = question.Id,
                        Description = question.Description,
                        Kind = question.Kind,
                        AppliedInCalculation = question.AppliedInCalculation,
                        OrderToShow = question.OrderToShow,
                        EventDate = DateTimeOffset.Now
                    };

                    foreach (var choice in question.Choices)
                    {
                        // A choice whose description is exactly "N/A" goes into ChoiceNA instead
                        // of Choices. If several such choices exist, the last one wins.
                        if (choice.Description == "N/A")
                        {
                            questionRO.ChoiceNA = new ChoiceRO
                            {
                                Id = choice.Id,
                                Description = choice.Description,
                            };
                        }
                        else
                        {
                            questionRO.Choices.Add(new ChoiceRO
                            {
                                Id = choice.Id,
                                Description = choice.Description,
                            });
                        }
                    }

                    // Height allows 30 units per two choices, counting the N/A choice. Math.Round
                    // rounds halves to even: 5 choices gives 2.5, which rounds to 2, so the height
                    // is 60. 3 choices gives 1.5, which also rounds to 2, so 60. 1 choice gives
                    // 0.5, which rounds to 0, so 0.
                    questionRO.Height = Math.Round(question.Choices.Count * 0.5) * 30;
                    prizePollsRO.PollsDeliver.Questions.Add(questionRO);
                }
                conexionRealm.Add(prizePollsRO, update: false);
            }
            transaction.Commit();
        }

        public List<PrizeExchangePrizeRO> GetPrizePolls()
        {
            return conexionRealm.All<PrizeExchangePrizeRO>().ToList();
        }

        public void CompletePrizePolls(long id)
        {
            transaction = conexionRealm.BeginWrite();
            // An unknown id removes nothing and commits an empty transaction.
            var prizePollsRO = conexionRealm.All<PrizeExchangePrizeRO>()
                                .Where(x => x.Id == id)
                                .FirstOrDefault();
            if (prizePollsRO != null)
                conexionRealm.Remove(prizePollsRO);
            transaction.Commit();
        }

        public void SelectChoice(ChoiceRO choice)
        {
            transaction = conexionRealm.BeginWrite();
            // Only this choice changes; other choices of the same question keep their IsSelected
            // values.
            choice.IsSelected = true;
            transaction.Commit();
        }

        public void DeselectChoice(ChoiceRO choice)
        {
            transaction = conexionRealm.BeginWrite();
            choice.IsSelected = false;
            transaction.Commit();
        }
    }
}

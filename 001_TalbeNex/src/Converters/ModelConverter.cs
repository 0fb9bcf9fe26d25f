/*
 * Maps a web-service PrizeCustomer into the app's PrizeRO model. PrizeCustomerToPrizeModel copies
 * the scalar fields, lifts values out of Flags and Promotion, and then builds two image
 * collections. ImageURLList holds absolute URLs, with the main image first and the rest sorted by
 * Order. OtherImages holds the main image at order 0, then the other images in source order, then
 * an optional video entry whose link EmbededURL rewrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeNex.Models;
using WSClient.Model;

namespace TalbeNex.Converters
{
    public class ModelConverter
    {
        public ModelConverter()
        {

        }

        public static PrizeRO PrizeCustomerToPrizeModel(PrizeCustomer item)
        {
            // Promotion falls back to 0 when there is no promotion, so HasPromotion is what
            // separates "no promotion" from a promotion worth 0.
            PrizeRO dataPrize = new PrizeRO
            {
                Id = item.Id,
                Name = item.Name,
                Description = item.Description,
                Points = item.Points,
                MoneyValue = item.MoneyValue,
                Stock = item.Stock,
                PrizeCode = item.PrizeCode,
                OutstandingPrize = item.Flags.OutstandingPrize,
                IdCatalog = item.IdCatalog,
                MaxExchange = item.MaxToExchange,
                Category = item.Category,
                Seasson = item.Flags.Seasonal,
                HasPromotion = item.Promotion != null,
                Promotion = item.Promotion != null ? item.Promotion.PromotionValue : 0
            };
            // The main image is always the first OtherImages entry, with OrderImage 0; a null or
            // empty path becomes "default_premio.png".
            dataPrize.OtherImages.Add(new PrizeRO.OtherImageRO()
            {
                OrderImage = 0,
                PathImage = string.IsNullOrEmpty(item.PathImage) ? "default_premio.png" : item.PathImage,
                PathImageAbsolute = string.IsNullOrEmpty(item.PathImageAbsolute) ? "default_premio.png" : item.PathImageAbsolute
            }
            );
            // Unlike OtherImages, ImageURLList gets the raw absolute path with no fallback file
            // name.
            dataPrize.ImageURLList.Add(item.PathImageAbsolute);

            // A null OtherImages gives an empty list, so the loop adds nothing.
            IEnumerable<OtherImage> otherImages = item.OtherImages?.OrderBy(p => p.Order).ToList() ?? new List<OtherImage>();
            foreach (OtherImage otherImage in otherImages)
            {
                dataPrize.ImageURLList.Add(otherImage.PathImageAbsolute);
            }

            // This loop keeps the source order and copies each image's own OrderImage; it does not
            // use the Order sort above.
            if (item.OtherImages != null)
            {
                foreach (var otherImage in item.OtherImages)
                {
                    dataPrize.OtherImages.Add(new PrizeRO.OtherImageRO()
                    {
                        OrderImage = otherImage.OrderImage,
                        PathImage = string.IsNullOrEmpty(otherImage.PathImage) ? "default_premio.png" : otherImage.PathImage,
                        PathImageAbsolute = string.IsNullOrEmpty(otherImage.PathImageAbsolute) ? "default_premio.png" : otherImage.PathImageAbsolute
                    }
                    );
                }
            }
            // The video is added last, with OrderImage 0 and only PathImageAbsolute set, holding
            // the embed form of the link.
            if (item.PathVideoAbsolute != null)
            {
                dataPrize.OtherImages.Add(new PrizeRO.OtherImageRO()
                {
                    OrderImage = 0,
                    PathImageAbsolute = EmbededURL(item.PathVideoAbsolute)
                }
                );
            }
            return dataPrize;
        }

        static string EmbededURL(string url)
        {
            if (url.Contains("https://youtu.be/"))
            {
                return url.Replace("https://youtu.be/", "https://www.youtube.com/embed/");
            }
            else if (url.Contains("https://www.youtube.com/watch?"))
            {
                return url.Replace("https://www.youtube.com/watch?v=", "https://www.youtube.com/embed/");
            }
            return url;
        }
    }
}

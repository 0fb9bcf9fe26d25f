/*
 * Downloads every news item from the news service in pages of 40 on first use. The items are kept
 * in the static NewsComplete cache and shown filtered by category. Init fetches only when the
 * cache is empty, then builds the category choices and filters. Setting SelectedCategory filters
 * again. RefreshList resets the offset and cache and reloads everything. OpenURL marks an item as
 * seen, sends the read request without waiting, and navigates to the detail page, which looks the
 * item up by id in the same cache. New is the display model, and its ReadedColor depends on Seen.
 */
using TalbeNex.Extension;
using TalbeNex.Services;
using WSClient.CustomerArea.Response;
using WSClient.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TalbeNex.ViewModels
{
    public class NewsViewModel : BaseViewModel
    {
        #region variables
        /// <summary>
        /// An instance field while the cache is static, so a new instance starts at 0. Init skips
        /// the download when the cache is already filled, so the offset is only used when the cache
        /// is empty.
        /// </summary>
        private int initLimit = 0;

        // Resultados por paginacion 
        private int rowCount = 40;
        #endregion

        #region Properties
        /// <summary>
        /// Static so that NewsDetailViewModel can find an item by id and later instances skip the
        /// download.
        /// </summary>
        public static List<New> NewsComplete { get; } = new List<New>();
        public RangeObservableCollection<New> NewsList
        {
            get;
        } = new RangeObservableCollection<New>();

        public RangeObservableCollection<NewsCategory> Categories
        {
            get;
        } = new RangeObservableCollection<NewsCategory>();



        private bool noInformation = false;
        public bool NoNewsFound { 
            get { return noInformation; }
            set {
                noInformation = value;
                OnPropertyChanged(nameof(NoNewsFound));
            }
        }

        private bool isRefreshing = false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private NewsCategory selectedCategory;
        public NewsCategory SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                selectedCategory = value;
                OnPropertyChanged(nameof(SelectedCategory));

                // Each assignment filters again, including the assignment that FillCategories
                // makes.
                Filter();
            }
        }
        #endregion

        #region Command
        public ICommand OpenURLCommand { get; }

        public ICommand ReloadCommand { get; }
        #endregion

        #region services
        private readonly INewsService newsService;
        #endregion

        public NewsViewModel()
        {
            newsService = DependencyService.Get<INewsService>();
            OpenURLCommand = new Command<New>(OpenURL);
            ReloadCommand = new Command(RefreshList);
            // Init is async void and not awaited, so construction finishes while the download may
            // still be running.
            Init();

        }

        async void Init()
        {
            IsBusy = true;
            if (NewsComplete.Count == 0)
                await SearchNews();

            FillCategories();
            Filter();

            IsBusy = false;
        }

        async Task SearchNews()
        {
            // Starting at int.MaxValue makes the loop run at least once, until the first response
            // supplies the real total. With a total of 90, pages are fetched at offsets 0, 40 and
            // 80; initLimit then reaches 120 and the loop stops. With a total of 80, the loop
            // stops after offset 40, because 80 > 80 fails.
            var count = int.MaxValue;
            while (count > initLimit)
            {
                GetNewsRP response = await newsService.GetNewsRQ(initLimit, rowCount);
                // A failed page carries no pagination or news, so the load ends with the pages so
                // far. A successful one is assumed to return a total; a null RecordsTotal throws.
                if (!response.Success) break;
                count = response.Pagination.RecordsTotal.Value;
                initLimit += rowCount;
                var listNews = new List<New>();
                foreach (WSClient.Model.News news in response.News)
                {
                    listNews.Add(new New
                    {
                        Id = news.Id,
                        Title = news.Title,
                        Description = news.SummaryText,
                        LongDescription = news.FullText,
                        Link = news.ImageHiperLink,
                        Image = news.Image,
                        Date = news.IssuedDate,
                        Category = news.NewsCategory,
                        Seen = news.Seen
                    });
                }
                NewsComplete.AddRange(listNews);
            }
        }


        void FillCategories()
        {
            // Init keeps categories built earlier. RefreshList clears them first so that they are
            // rebuilt.
            if (Categories.Count > 0)
                return;

            // Items are grouped by category id, and each group's name is taken from its first
            // item.
            var categoryList = NewsComplete.GroupBy(i => i.Category.Id).Select(grp =>
                new NewsCategory
                {
                    Id = grp.First().Category.Id,
                    Name = grp.First().Category.Name
                }).ToList();

            var OptionsFullList = new List<NewsCategory>
            {
                new NewsCategory
                {
                    Id = 0,
                    Name = "Todas"
                }
            };

            // Id 0 is reserved for "Todas", so a category that has id 0 is dropped instead of
            // listed twice.
            if (categoryList.FindAll((it) => it.Id != 0).Count > 0)
            {
                OptionsFullList.AddRange(categoryList.FindAll(it => it.Id != 0));
            }

            Categories.AddRange(OptionsFullList);

            // Selecting "Todas" goes through the setter, which fills NewsList with the whole
            // cache.
            SelectedCategory = Categories[0];
        }

        public void Filter()
        {
            // Still null before FillCategories first runs, so filtering waits until categories
            // exist.
            if (SelectedCategory == null)
                return;

            NewsList.Clear();

            // Id 0 stands for every category.
            if (SelectedCategory.Id != 0)
            {
                NewsList.AddRange(NewsComplete.FindAll(it => it.Category.Id == SelectedCategory.Id));
            }
            else
            {
                NewsList.AddRange(NewsComplete);
            }

            NoNewsFound = NewsList.Count == 0;
        }

        public async void RefreshList() {
            // A load still running shares the offset and the cache, so it is left to finish.
            if (IsBusy) { IsRefreshing = false; return; }
            IsBusy = true;

            initLimit = 0;
            NewsComplete.Clear();

            await SearchNews();

            // FillCategories only builds when Categories is empty. The selection returns to
            // "Todas", and the list is then refilled with the whole cache, which gives the same
            // result.
            Categories.Clear();
            FillCategories();
            NewsList.Clear();
            NewsList.AddRange(NewsComplete);

            NoNewsFound = NewsList.Count == 0;

            // Cleared only after the reload, so the refresh indicator stays visible for the whole
            // download.
            IsRefreshing = false;

            IsBusy = false;
        }

        async void OpenURL(New news)
        {
            // The read request is started but not awaited, so its result and any failure are not
            // observed here.
            _ = newsService.ReadNewsRQ(news.Id);

            // First throws when the item is not in the current NewsList.
            New newNews = NewsList.Where(it => it.Id == news.Id).First();
            int index = NewsList.IndexOf(newNews);
            news.Seen = true;
            // New raises no property change, so assigning the slot again is what makes the list
            // show the new ReadedColor.
            NewsList[index] = news;
            // The route passes only the id, and NewsDetailViewModel resolves it from NewsComplete.
            await Shell.Current.GoToAsync($"NewsDetailPage?newsId={news.Id}");
        }
    }

    public class New
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LongDescription { get; set; }
        public string Image { get; set; }
        public string Link { get; set; }
        public DateTime Date { get; set; }

        public NewsCategory Category { get; set; }

        public bool Seen { get; set; }

        /// <summary>
        /// An unseen item takes the "GrayLight" application resource, and a seen item shows white.
        /// </summary>
        public Color ReadedColor
        {
            get
            {
                if (!Seen)
                {
                    Application.Current.Resources.TryGetValue("GrayLight", out object colorSeen);
                    return (Color)colorSeen;
                }
                return Color.White;
            }
        }
    }
}

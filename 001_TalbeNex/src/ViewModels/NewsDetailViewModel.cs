/*
 * Holds the news item for the detail page, found by id in NewsViewModel's static cache when
 * NewsRequest receives the id string.
 */
using Xamarin.Forms.Internals;

namespace TalbeNex.ViewModels
{
    public class NewsDetailViewModel : BaseViewModel
    {
        private New _news;
        public New News
        {
            get { return _news; }
            set
            {
                _news = value;
                OnPropertyChanged(nameof(News));
            }
        }


        public string NewsRequest
        {
            set
            {
                // long.Parse throws on a non-numeric id, and an id missing from the cache leaves
                // News null.
                News = NewsViewModel.NewsComplete.Find(it => it.Id == long.Parse(value));
            }
        }
    }
}

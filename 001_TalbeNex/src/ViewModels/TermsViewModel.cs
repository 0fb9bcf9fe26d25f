/*
 * Loads a terms text by id and wraps its body in an HTML page with an embedded font and justified
 * text, for the view to show through Content. The page uses a 48px font on iOS and 18px on other
 * platforms. IsBusy is set while the content is fetched.
 */
using System;
using System.Threading.Tasks;
using TalbeNex.Models;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class TermsViewModel : BaseViewModel
    {
        string _content;
        public string Content
        {
            get => _content;
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }
        public TermsViewModel()
        {            
        }

        /// <summary>
        /// Reads StaticContentBody from the response, builds the page and only then sets Content,
        /// so the view gets a single update.
        /// </summary>
        public async Task Init(string termsId)
        {

            IsBusy = true;

            var termsData = await Models.Session.DynamicInfoContent.SearchInfoContent(termsId);
            var termsBody = termsData.response.StaticContentBody;

            if(Device.RuntimePlatform == Device.iOS)
            {
                // The doubled braces are escapes in the interpolated string and come out as single
                // CSS braces.
                Content=$@"<html><head>                        
                        <style>
                          @font-face {{
                            font-family: RobotoMedium;
                            src: url('Fonts/RobotoMedium.ttf')
                         }}
                          body {{                            
                            font-family: 'RobotoMedium', arial;
                            font-size: 48px;
                            text-align: justify;
                            text-justify: inter-word;
                          }}
                        </style>
                        </head>
                        <body>{termsBody}</body></html>";                
            }
            else
            {
                Content = $@"<html>
                          <style>
                          @font-face {{
                            font-family: RobotoMedium;
                            src: url('Fonts/RobotoMedium.ttf')
                         }}
                          body {{                            
                            font-family: 'RobotoMedium', arial;
                            font-size: 18px;
                            text-align: justify;
                            text-justify: inter-word;
                          }}
                        </style><title></title></head><body>{termsBody}</body></html>";
            }
            IsBusy = false;
        }
    }
}

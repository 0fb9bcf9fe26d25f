/*
 * Holds the session's menu data in a single shared instance, reached through Current because the
 * constructor is private. SearchMenuOptions and SearchMenuMainOptions each fetch a MenuJSON from
 * the CMS "Menus" service and store it in separate properties. The second call filters by category
 * and by the Config.Shared.MenuHome type. CleanMenuOptions clears both properties.
 * ShowNotification and ShowPrizes raise change notifications so that bound views update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalbeNex.Rest;
using TalbeNex.Configuration;

namespace TalbeNex.Models.Session
{
    public class DynamicMenu : BaseNotificationChangedModel
    {
        #region Properties
        public MenuJSON MenuJSON { get; set; }
        //MenuHome
        public MenuJSON MenuJSONMain { get; set; }
        /// <summary>
        /// The backing field is public, so writing to it directly bypasses the change notification
        /// that ShowNotification raises.
        /// </summary>
        public bool _showNotification = false;
        public bool ShowNotification
        {
            get => _showNotification;
            set
            {
                _showNotification = value;
                OnPropertyChanged("ShowNotification");
            }
        }
        public bool _showPrizes = false;
        public bool ShowPrizes
        {
            get => _showPrizes;
            set
            {
                _showPrizes = value;
                OnPropertyChanged("ShowPrizes");
            }
        }
        #endregion
        private DynamicMenu()
        {
        }
        public void CleanMenuOptions()
        {
            MenuJSON = null;
            MenuJSONMain = null;
        }
        public async Task SearchMenuOptions()
        {
            var apiRest = new HttpHelper<MenuJSON>();
            // The empty dictionary sends no filter parameters, so this fetch is not narrowed the
            // way SearchMenuMainOptions is.
            MenuJSON = await apiRest.GetCMSServiceDataAsync("Menus", new Dictionary<string, string>() { });
        }
        public async Task SearchMenuMainOptions(string category)
        {
            var apiRest = new HttpHelper<MenuJSON>();
            MenuJSONMain = await apiRest.GetCMSServiceDataAsync("Menus", new Dictionary<string, string>() { { "Category", category }, { "Type", Config.Shared.MenuHome } });
        }
        /// <summary>
        /// Created once when the type is first used, so every caller shares this instance and the
        /// menus it holds.
        /// </summary>
        public static DynamicMenu Current { get; } = new DynamicMenu();
    }
}

/*
 * A modal picker page that shows a list of items in which some rows are groups that can open to
 * show their children. OnAppearing flattens ListComplete into the bound List, putting each
 * expanded group's Sublist directly after that group. Tapping a row clears every selection, then
 * either opens or closes a group in place or selects a single item. Accept passes the first
 * selected row to protocol.SetSelected. Accept, Cancel and Close each pop the modal and call
 * protocol.EnableView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeNex.Extension;
using TalbeNex.Models;
using TalbeNex.Templates;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalbeNex.Views
{
    public partial class PickerSelectionPage
    {
        /// <summary>
        /// Top-level rows only; the Expanded flags on these items decide which children OnAppearing
        /// shows.
        /// </summary>
        public List<IPickerObjectSelected> ListComplete { get; set; } = new List<IPickerObjectSelected>();
        /// <summary>
        /// Displayed rows, rebuilt by OnAppearing and edited in place by ListToggle.
        /// </summary>
        public RangeObservableCollection<IPickerObjectSelected> List { get; set; } = new RangeObservableCollection<IPickerObjectSelected>();
        /// <summary>
        /// Must be assigned before any close or accept handler runs, since each of them calls into
        /// it.
        /// </summary>
        public PickerProtocol protocol;

        public PickerSelectionPage()
        {
            InitializeComponent();
            // The page binds to its own List, so the XAML reads List and the row properties
            // directly.
            BindingContext = this;
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            List.Clear();

            var rows = new List<IPickerObjectSelected>();
            rows.AddRange(ListComplete);
            
            var n = rows.Count;
            for (var i = 0; i < n; i++)
            {
                if (rows[i].Expanded && rows[i].Sublist.Count > 0)
                {
                    var itm = rows[i];
                    for (var k = 1; k <= rows[i].Sublist.Count; k++)
                    {
                        rows.Insert(i + k, rows[i].Sublist[k-1]);
                    }

                    // Skips the rows just inserted so children are never expanded themselves; only
                    // top-level groups open. With A (expanded, 2 children) and B, rows becomes
                    // A,a1,a2,B and i moves from 0 to 3.
                    i += itm.Sublist.Count;
                    n += itm.Sublist.Count;
                }

                // The loop exits once i reaches the last index of the grown list, with n already
                // counting the inserted children.
                if (i == n - 1)
                {
                    break;
                }
            }

            List.AddRange(rows);
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            Shell.Current.Navigation.PopModalAsync();
            protocol.EnableView();
        }

        private void Selected_Tapped(object sender, EventArgs e)
        {
            // Clearing every row first leaves at most one row selected.
            for (var i = 0; i < List.Count; i++)
            {
                List[i].Selected = false;
            }

            var itm = (IPickerObjectSelected)((TappedEventArgs)e).Parameter;
            if (itm.Sublist != null)
            {
                var groupIndex = ListComplete.FindIndex(it => it.SelectedId == itm.SelectedId);
                // This handler has just cleared the group row, so ListToggle's flip leaves that
                // group as the only selected row, whether it opens or closes.
                ListToggle(groupIndex);
            }
            else
            {
                var n = List.IndexOf(itm);
                // The row was just cleared, so this flip always selects the tapped item.
                List[n].Selected = !List[n].Selected;

            }
        }

        private void ListToggle(int i)
        {
            ListComplete[i].Expanded = !ListComplete[i].Expanded;
            var n = List.IndexOf(ListComplete[i]);

            List[n].Selected = !List[n].Selected;

            if (ListComplete[i].Expanded)
            {
                // Example: a group shown at index 2 with 3 children puts them at indexes 3, 4 and
                // 5.
                for (var j = 1; j <= ListComplete[i].Sublist.Count; j++)
                {
                    List.Insert(n + j, ListComplete[i].Sublist[j-1]);
                }
            }
            else
            {
                for (var j = 1; j <= ListComplete[i].Sublist.Count; j++)
                {
                    // Children sit directly after their group, so removing at n + 1 once per child
                    // takes them all out.
                    List.RemoveAt(n + 1);
                }
            }
        }

        private void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            Shell.Current.Navigation.PopModalAsync();
            protocol.EnableView();
        }

        private void ButtonAccept_Clicked(object sender, EventArgs e)
        {
            // Only the first selected row is sent on, and nothing happens if no row is selected.
            var selected = List.Where(it => it.Selected == true).ToList();
            if (selected.Count == 0)
            {
                return;
            }

            protocol.SetSelected(selected[0]);
            Shell.Current.Navigation.PopModalAsync();
            protocol.EnableView();
        }
    }
}

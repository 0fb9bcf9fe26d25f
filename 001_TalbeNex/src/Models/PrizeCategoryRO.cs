/*
 * Prize category node for a picker that can be expanded and selected. The picker interface members
 * map to this category's own data: the picker text is Description, the selected id is Id, and the
 * children are subPrizeCategories. The state flags raise property-change notifications when set.
 */
using System.Collections.Generic;
using Realms;

namespace TalbeNex.Models
{
    public class PrizeCategoryRO:BaseNotificationChangedModel,IPickerObjectSelected
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string ImagePath { get; set; }
        public int Order { get; set; }
        public long ParentId { get; set; }
        private bool _expanded;
        /// <summary>
        /// Each state setter raises OnPropertyChanged with its own property name, so bound views
        /// refresh after any assignment.
        /// </summary>
        public bool Expanded { get { return _expanded; } set { _expanded = value; OnPropertyChanged("Expanded"); } }
        public string PickerDescription => Description;
        public long SelectedId => Id;
        /// <summary>
        /// Returns the same list instance as subPrizeCategories, so children added to either are
        /// visible through both.
        /// </summary>
        public List<IPickerObjectSelected> Sublist => subPrizeCategories;

        private bool _selected;
        public bool Selected { get => _selected; set { _selected = value; OnPropertyChanged("Selected"); } }

        private bool _father;
        public bool Father { get => _father; set { _father = value; OnPropertyChanged("Father"); } }

        private bool _hasSoons;
        public bool HasSoons { get => _hasSoons; set { _hasSoons = value; OnPropertyChanged("HasSoons"); } }

        public string Image => ImagePath;

        public List<IPickerObjectSelected> subPrizeCategories { get; set; } = new List<IPickerObjectSelected>();
    }

}

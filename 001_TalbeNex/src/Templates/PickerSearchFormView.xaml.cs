/*
 * A form field that shows a caption and the description of the chosen item, and opens a modal list
 * page of Items when tapped. Its bindable properties write their values straight into the named
 * XAML children label and entryLabel. OpenPicker copies Items into the page's ListComplete,
 * registers this view as the page's protocol, pushes the page through Shell and disables the view.
 * EnableView and SetSelected enable it again, and SetSelected also sets SelectedItem, which
 * refreshes the shown text. RequiredField switches the field into a dimmed, disabled state that
 * shows RequiredMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using TalbeNex.Models;
using TalbeNex.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerSearchFormView : ContentView, PickerProtocol
    {
        #region Bindable Properties

        /// <summary>
        /// The change callback copies the new value into the label's Text, so the control keeps no
        /// other copy of it.
        /// </summary>
        public static BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(PickerSearchFormView), null, BindingMode.OneWay, null, LabelPropertyChanged);
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        static void LabelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (PickerSearchFormView)bindable;
            picker.label.Text = (string)newValue;
        }

        /// <summary>
        /// TwoWay lets a value set through SetSelected flow back to a bound source, and the
        /// callback rewrites the displayed text.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(PickerSearchFormView), null, BindingMode.TwoWay,
           null, SelectedItemPropertyChanged);
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }


        /// <summary>
        /// On each change the callback moves the collection-change subscription from the old source
        /// to the new one, for sources that implement INotifyCollectionChanged.
        /// </summary>
        public static BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(IEnumerable<IPickerObjectSelected>), typeof(PickerSearchFormView)
            , null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                OnItemsSourceChanged(bindable, oldValue, newValue);
            });

        public IEnumerable<IPickerObjectSelected> Items
        {
            get { return (IEnumerable<IPickerObjectSelected>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// A plain property, not bindable: it is read only when RequiredField changes, so it must
        /// already be set when RequiredField turns true.
        /// </summary>
        private string _required;
        public string RequiredMessage
        {
            get => _required;
            set
            {
                _required = value;
            }
        }

        public static BindableProperty RequiredFieldProperty = BindableProperty.Create("RequiredField", typeof(bool), typeof(PickerSearchFormView), null, BindingMode.OneWay, null, RequiredFieldPropertyChanged);
        public bool RequiredField
        {
            get { return (bool)GetValue(RequiredFieldProperty); }
            set
            {
                SetValue(RequiredFieldProperty, value);
            }
        }
        /// <summary>
        /// For example, true shows RequiredMessage at 0.5 opacity and disables the view; false
        /// shows Placeholder, or "Seleccione" when Placeholder is null, at full opacity and enables
        /// it.
        /// </summary>
        static void RequiredFieldPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (PickerSearchFormView)bindable;
            obj.entryLabel.Text = (bool)newValue ? obj.RequiredMessage : obj.Placeholder ?? "Seleccione";
            obj.entryLabel.Opacity = (bool)newValue ? 0.5 : 1;
            obj.IsEnabled = !(bool)newValue;
        }
        /// <summary>
        /// Read only by RequiredFieldPropertyChanged, so changing it later does not update the text
        /// on screen.
        /// </summary>
        string placeholder;
        public string Placeholder
        {
            get => placeholder; set
            {
                placeholder = value;
            }
        }

        #endregion

        /// <summary>
        /// Text shown in entryLabel whenever SelectedItem becomes null.
        /// </summary>
        public string DefaultText { get; set; } = "";
        public PickerSearchFormView()
        {
            InitializeComponent();

        }
        /// <summary>
        /// A non-null value is cast to IPickerObjectSelected, so a bound object that does not
        /// implement it throws InvalidCastException here.
        /// </summary>
        static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (PickerSearchFormView)bindable;
            if (newValue == null)
            {
                obj.entryLabel.Text = obj.DefaultText;
            }
            else
            {
                obj.entryLabel.Text = ((IPickerObjectSelected)newValue).PickerDescription;
            }
        }


        /// <summary>
        /// Event data that carries a list of category ids.
        /// </summary>
        public class CategoriesArgs : EventArgs
        {
            public List<long> CategoriesID { get; set; }
        }

        public event EventHandler<CategoriesArgs> CategoriesSelected;


        /// <summary>
        /// The handler is a local function, so the same method is both detached from the old
        /// collection and attached to the new one.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var oldValueINotifyCollectionChanged = oldValue as INotifyCollectionChanged;
            if (oldValueINotifyCollectionChanged != null)
            {
                oldValueINotifyCollectionChanged.CollectionChanged -= newValueINotifyCollectionChanged_CollectionChanged;
            }

            var newValueINotifyCollectionChanged = newValue as INotifyCollectionChanged;
            if (newValueINotifyCollectionChanged != null)
            {
                newValueINotifyCollectionChanged.CollectionChanged += new NotifyCollectionChangedEventHandler(newValueINotifyCollectionChanged_CollectionChanged);
            }

            void newValueINotifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {

            }
        }

        public void EnableView()
        {
            this.IsEnabled = true;
        }

        /// <summary>
        /// Enables the view before assigning, so the field is usable again once a selection
        /// arrives.
        /// </summary>
        public void SetSelected(object objectSelected)
        {
            this.IsEnabled = true;
            SelectedItem = objectSelected;
        }
        /// <summary>
        /// Chosen over the object overload when the argument's static type is
        /// IPickerObjectSelected; the behaviour is the same.
        /// </summary>
        public void SetSelected(IPickerObjectSelected objectSelected)
        {
            this.IsEnabled = true;
            SelectedItem = objectSelected;
        }

        /// <summary>
        /// A tap opens the selection page.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OpenPicker();
        }

        /// <summary>
        /// When Items is null, the method returns without navigating or disabling the view.
        /// Otherwise ListComplete is cleared before being filled, so the page lists exactly the
        /// current Items. The modal push is not awaited, and the view stays disabled until
        /// EnableView or SetSelected runs.
        /// </summary>
        public void OpenPicker()
        {
            var page = new PickerSelectionPage();
            if (Items == null)
                return;
            page.ListComplete.Clear();
            page.ListComplete.AddRange(Items);

            page.protocol = this;
            Shell.Current.Navigation.PushModalAsync(page);
            this.IsEnabled = false;
        }

        public void SelectedIds(List<long> ids)
        {

        }
    }
}

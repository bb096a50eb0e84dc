/*
 * Backs a browsable list of items. LoadItemsCommand refills Items from DataStore, and tapping or
 * selecting an item navigates to its detail page through Shell routing with the item id in the
 * query. IsBusy is set true by OnAppearing and set back to false only at the end of a load.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin.Forms;

using MIMENIX.Models;
using MIMENIX.Views;

namespace MIMENIX.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Item _selectedItem;

        public ObservableCollection<Item> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<Item> ItemTapped { get; }

        public ItemsViewModel()
        {
            Title = "Browse";
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            ItemTapped = new Command<Item>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                // Items are cleared before the fetch, so a failed fetch leaves the list empty and
                // the swallowed exception leaves no other trace.
                Items.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block clears IsBusy after a failed load as well.
                IsBusy = false;
            }
        }

        public void OnAppearing()
        {
            IsBusy = true;
            // Clearing the selection lets the same item be chosen again on return; the setter
            // passes null on, and OnItemSelected returns at once for null.
            SelectedItem = null;
        }

        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // Setting a non-null item navigates straight away, so bindings that write
                // SelectedItem trigger navigation.
                OnItemSelected(value);
            }
        }

        async void OnAddItem(object obj)
        {
            await Shell.Current.GoToAsync(nameof(NewItemPage));
        }

        /// <summary>
        /// Builds a query route such as "ItemDetailPage?ItemId=abc" for an item whose Id is "abc".
        /// </summary>
        async void OnItemSelected(Item item)
        {
            if (item == null)
                return;

            // This will push the ItemDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(ItemDetailPage)}?{nameof(ItemDetailViewModel.ItemId)}={item.Id}");
        }
    }
}

/*
 * Setting ItemId starts an asynchronous load from DataStore; the item's text and description then
 * reach bound views through the Text and Description notifications.
 */
using Xamarin.Forms;

namespace MIMENIX.ViewModels
{
    /// <summary>
    /// Shows one item; Shell hands the id in from the route query "ItemId".
    /// </summary>
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
        string itemId;
        string text;
        string description;

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public string ItemId
        {
            get => itemId;
            set
            {
                itemId = value;
                LoadItemId(value);
            }
        }

        /// <summary>
        /// async void, so the setter returns before the item is loaded and cannot observe a
        /// failure.
        /// </summary>
        async void LoadItemId(string id)
        {
            var item = await DataStore.GetItemAsync(id);
            // An unknown id leaves Text and Description unchanged.
            if (item != null)
            {
                Text = item.Text;
                Description = item.Description;
            }
        }
    }
}

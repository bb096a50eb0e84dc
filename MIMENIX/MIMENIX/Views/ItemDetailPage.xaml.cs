/*
 * Page whose bindings read a new ItemDetailViewModel, set once the XAML is loaded.
 */
using MIMENIX.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        public ItemDetailPage()
        {
            InitializeComponent();
            BindingContext = new ItemDetailViewModel();
        }
    }
}

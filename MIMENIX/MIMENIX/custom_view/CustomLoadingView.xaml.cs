/*
 * Code-behind for a content view whose whole layout comes from its compiled XAML, which the
 * constructor builds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.custom_view
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomLoadingView : ContentView
    {
        public CustomLoadingView()
        {
            InitializeComponent();
        }
    }
}

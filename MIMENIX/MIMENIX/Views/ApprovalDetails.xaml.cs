/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApprovalDetails : ContentPage
    {
        public ApprovalDetails()
        {
            // Builds the page's controls from its XAML before anything touches them.
            InitializeComponent();
        }
    }
}

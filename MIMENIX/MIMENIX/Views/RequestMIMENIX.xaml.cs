/*
 * Page made only of its XAML content; it sets no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MIMENIX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestMIMENIX : ContentPage
    {
        public RequestMIMENIX()
        {
            InitializeComponent();
        }
    }
}

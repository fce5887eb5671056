/*
 * A content view whose layout is XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentView
    {
        public SettingsPage()
        {
            // Creates the controls declared in the view's XAML markup.
            InitializeComponent();
        }
    }
}

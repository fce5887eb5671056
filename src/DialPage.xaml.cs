/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialPage : Xamarin.Forms.ContentView {
        public DialPage() {
            InitializeComponent();
        }
    }
}

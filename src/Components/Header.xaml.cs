/*
 * Code-behind for a Grid subclass whose layout and children come from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Header : Grid
    {
        public Header()
        {
            InitializeComponent();
        }
    }
}

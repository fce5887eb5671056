/*
 * Code-behind for an IconButton subclass whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FooterButton : IconButton
    {
        public FooterButton()
        {
            InitializeComponent();
        }
    }
}

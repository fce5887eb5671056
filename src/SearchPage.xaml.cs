/*
 * Code-behind for a XAML view compiled at build time, whose constructor only loads its markup.
 */
using PRIRIREX.Remote.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : ContentView
	{
        public SearchPage()
        {
            // Builds the controls declared in markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

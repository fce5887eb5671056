/*
 * Bundles the view to show, its parameters and whether back history is kept. History is kept
 * unless set otherwise.
 */
using Xamarin.Forms;

namespace PRIRIREX.Remote.Navigation
{
    public class NavigationParameter
    {
        public View Page { get; set; }
        public object Parameters { get; set; }
        public bool PreserveHistory { get; set; } = true;
    }
}

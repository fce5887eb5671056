/*
 * List view that recycles cells and clears SelectedItem straight after each selection.
 */
using Xamarin.Forms;

namespace PRIRIREX.Remote.Components
{
    public class CustomListView : ListView
    {
        public CustomListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            ItemSelected += (sender, e) => SelectedItem = null;
        }
    }
}

/*
 * Chooses a template per bound item: dial pad view models get DialPad, and everything else gets
 * ExpandedDisplay.
 */
using PRIRIREX.Remote.ViewModels;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Components
{
    public class DialPageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DialPad { get; set; }
        public DataTemplate ExpandedDisplay { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DialPadViewModel)
            {
                return DialPad;
            }
            // Null items and every other type fall through here, so ExpandedDisplay is the
            // default.
            return ExpandedDisplay;
        }
    }
}

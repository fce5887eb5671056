/*
 * Holds only a reference back to the view model that owns it.
 */
namespace PRIRIREX.Remote.ViewModels
{
    public class DialPadViewModel
    {
        public object ParentViewModel { get; set; }
    }
}

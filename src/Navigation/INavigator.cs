/*
 * String-keyed navigator: navigates with optional parameters and history preservation, opens and
 * closes modals, goes back, and reports CanGoBack, the current page and whether a modal is open.
 */
using Xamarin.Forms;

namespace PRIRIREX.Remote.Navigation
{
    public interface INavigator
    {
        void NavigateTo(string page, object parameters = null, bool preserveHistory = true);
        void NavigateToModal(string page, object parameters = null);
        void CloseModal();
        void GoBack();
        bool CanGoBack { get; }
        View CurrentPage { get; }
        bool HasOpenModal { get; }
    }
}

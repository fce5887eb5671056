/*
 * Holds the commands that carry navigation requests to the view layer. Navigator skips any command
 * left null.
 */
using System.Windows.Input;

namespace PRIRIREX.Remote.Navigation
{
    class NavigationProxy : INavigationProxy
    {
        public ICommand Command { get; set; }
        public ICommand GoBackCommand { get; set; }
        public ICommand ShowModalCommand { get; set; }
        public ICommand CloseModalCommand { get; set; }
    }
}

/*
 * Bindable navigation commands: a general navigation command, going back, and opening or closing a
 * modal view.
 */
using System.Windows.Input;

namespace PRIRIREX.Remote.Navigation
{
    public interface INavigationProxy
    {
        ICommand Command { get; set; }
        ICommand GoBackCommand { get; set; }
        ICommand ShowModalCommand { get; set; }
        ICommand CloseModalCommand { get; set; }
    }
}

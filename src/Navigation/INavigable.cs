/*
 * Hooks a navigable model receives on arrival, with parameters, and on leaving.
 */
namespace PRIRIREX.Remote.Navigation
{
    internal interface INavigable
    {
        void OnNavigatedTo(object parameters);
        void OnNavigatedFrom();
    }
}

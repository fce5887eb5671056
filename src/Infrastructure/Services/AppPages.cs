/*
 * Keys naming the app's pages, used as lookup keys when configuring and requesting navigation.
 */
namespace PRIRIREX.Remote.Infrastructure.Services
{
    public enum AppPages
    {
        MainPage,
        SettingsPage,
        SearchPage
    }
}

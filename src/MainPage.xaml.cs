/*
 * Hosts the app's main page. Navigated views are stacked in one AbsoluteLayout and modal views in
 * another, and the page moves between them with translation, scale and fade animations. LoadView
 * and GoBack push and pop pages by sliding the top two views vertically together, while
 * GetAnimationIcon switches the footer icon in the same animation. Each animated method returns a
 * task that is completed by the animation's finished callback, so callers can await the
 * transition. When the page appears, and when an "AppResume" message arrives, the view model
 * attempts a device connection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using PRIRIREX.Remote.Components;
using PRIRIREX.Remote.Navigation;
using PRIRIREX.Remote.ViewModels;
using GalaSoft.MvvmLight.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote
{

  [DesignTimeVisible(false)]
  public partial class MainPage : ContentPage
  {

    readonly INavigator navigator;

    public AbsoluteLayout ContentLayout { get { return ViewContainer; } }

    public MainPage()
    {
      InitializeComponent();

      navigator = SimpleIoc.Default.GetInstance<INavigator>();

      // Subscribing with a null source means a resume message from any INativeApplication sender
      // triggers a reconnect.
      MessagingCenter.Subscribe<INativeApplication>(this, "AppResume", HandleOnResume, null);

      DeviceDisplay.KeepScreenOn = true;
    }

    public async Task LoadView(View view, bool preserveHistory = true)
    {
      await SlideViewIntoContainer(view, ViewContainer, preserveHistory);

    }

    Task SlideViewIntoContainer(View view, AbsoluteLayout layout, bool preserveHistory = true)
    {
      var tcs = new TaskCompletionSource<object>();

      // Clearing the layout first leaves it empty, so the new view takes the second branch and
      // simply rises from the bottom.
      if (!preserveHistory)
        layout.Children.Clear();

      // The new view starts one container height below the visible area. For example, with a
      // height of 800 it starts at 800 and the animation moves it by -800 to 0.
      view.TranslationY = layout.Height;
      AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0,0,1,1));
      AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);

      if (layout.Children.Any())
      {
        //animate the new view smoothly onto the old
        var oldView = layout.Children.Last();
        
        layout.Children.Add(view);

        double viewStartY = view.TranslationY;
        double oldViewStartY = oldView.TranslationY;

        var slideInpage = new Animation(
          d => {
            // Both views move up by the same distance. The old view ends one height above the
            // visible area but stays in Children, which lets GoBack bring it back.
            view.TranslationY = viewStartY - (d * layout.Height);
            oldView.TranslationY = oldViewStartY - (d * layout.Height);
          }
          , 0, 1, Easing.CubicOut);

        var slideInAnimation = new Animation();

        slideInAnimation.Add(0, 1, slideInpage);

        Animation animBar = GetAnimationIcon(view);
        slideInAnimation.Add(0, 1, animBar);

        // The animation runs at 16 ms per frame over 250 ms, and its finished callback completes
        // the task that callers await.
        slideInAnimation.Commit(this, "Navigation", 16, 250, null, (a, b) => { 
          tcs.SetResult(null);
        });
      }
      else
      {
        //just raise up from the bottom
        layout.Children.Add(view);

        var currentY = view.TranslationY;
        var offset = layout.Height;

        var slideInpage = new Animation(
          (d) =>
          {
            view.TranslationY = currentY - (offset * d);

          }
          , 0, 1, Easing.CubicOut);

        var slideInAnimation = new Animation();

        slideInAnimation.Add(0, 1, slideInpage);
        Animation animBar = GetAnimationIcon(view);
        slideInAnimation.Add(0, 1, animBar);
        slideInAnimation.Commit(this, "FirstViewAnimation", 16, 250, null, (a, b) => {
          tcs.SetResult(null);
        });
      }

      return tcs.Task;
    }

    public async Task GoBack(View view)
    {
      var tcs = new TaskCompletionSource<object>();
      var currentView = ViewContainer.Children.Last();
      // This needs at least two children, otherwise the index is out of range.
      var nextCurrentView = ViewContainer.Children[ViewContainer.Children.Count - 2];

      // The previous view is reset to exactly one height above the visible area. Both views then
      // move down by one height, so it lands at 0 while the current view slides out below.
      nextCurrentView.TranslationY = -ViewContainer.Height;
      double currentViewStartY = currentView.TranslationY;
      double nextCurrentViewStartY = nextCurrentView.TranslationY;

      var slidePage = new Animation(d =>
      {
        nextCurrentView.TranslationY = nextCurrentViewStartY + (d * ViewContainer.Height);
        currentView.TranslationY = currentViewStartY + (d * ViewContainer.Height);
      },
      0, 1, Easing.CubicOut, () =>
      {
        // Once the slide finishes, the departing view is removed from the container.
        ViewContainer.Children.Remove(currentView);
      });

      var slideAnimation = new Animation();
      slideAnimation.Add(0, 1, slidePage);

      Animation animBar = GetAnimationIcon(nextCurrentView);
      slideAnimation.Add(0, 1, animBar);

      slideAnimation.Commit(this, "Navigation", 16, 250, null, (a, b) => {
        tcs.SetResult(null);
      });

      await tcs.Task;
    }

    public async Task LoadModalView(View view)
    {
      // The first modal pops in from quarter scale and full transparency. Later modals slide over
      // it the same way pages do.
      if (!ModalContainer.Children.Any())
      {
        view.Opacity = 0;
        view.Scale = .25;

        AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);

        // The container is made visible before the view is added, so the scale and fade can be
        // seen.
        ModalContainer.IsVisible = true;

        ModalContainer.Children.Add(view);

        await Task.WhenAll<bool>(view.ScaleTo(1, 250, Easing.CubicOut),
          view.FadeTo(1, 250, Easing.CubicOut));
      }
      else
        await SlideViewIntoContainer(view, ModalContainer);
    }

    public async Task CloseModalView()
    {
      var currentView = ModalContainer.Children.Last();

      await Task.WhenAll<bool>(
          currentView.ScaleTo(.25, 250, Easing.CubicIn),
          currentView.FadeTo(0, 250, Easing.CubicIn)
        );

      ModalContainer.IsVisible = false;
      // Only the top view is animated out, but every modal view is cleared and the container is
      // hidden.
      ModalContainer.Children.Clear();

    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      (BindingContext as MainViewModel).AttemptDeviceConnection();

      // The footer gets bottom padding equal to the iOS bottom safe-area inset.
      var p = this.On<iOS>();
      var safeAreaInsets = p.SafeAreaInsets();
      Footer.Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
    }

    void HandleOnResume(INativeApplication obj)
    {
      (BindingContext as MainViewModel).AttemptDeviceConnection();

    }

    Animation GetAnimationIcon(View view)
    {
      // SearchPage and SettingsPage show the dial icon; every other view shows the search icon.
      return view is SearchPage || view is SettingsPage  ? Footer.AnimationForToShowDialIcon() : Footer.AnimationForToShowSearchIcon(); 
    }
  }
}

/*
 * Switches the footer between its dial and search buttons with a cross-fade, and exposes a
 * bindable search command. The two public methods only build an Animation, which the caller must
 * run. If the wanted button is already visible, they return an empty one.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Footer : ContentView
    {
        /// <summary>
        /// Registered as a bindable property so XAML can bind the command.
        /// </summary>
        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(
                "SearchCommand",
                typeof(ICommand),
                typeof(Footer));

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }


        public Footer()
        {
            InitializeComponent();
        }

        public Animation AnimationForToShowSearchIcon()
        {
            if (SearchButton.IsVisible == false) return AnimateButtonToggle(DialButton, SearchButton);

            return new Animation();
        }

        public Animation AnimationForToShowDialIcon()
        {
            if (DialButton.IsVisible == false) return AnimateButtonToggle(SearchButton, DialButton);

            return new Animation();
        }

        private Animation AnimateButtonToggle(FooterButton oldButton, FooterButton newButton)
        {
            var animation = new Animation();

            // The new button is shown at zero opacity before the animation runs, so it stays
            // invisible until the second half fades it in.
            newButton.Opacity = 0;
            newButton.IsVisible = true;

            // The first half fades the old button from 1 to 0, then hides it. Over a 400 ms run,
            // that takes the first 200 ms.
            animation.Add(0, .5, new Animation(r => { oldButton.Opacity = r; }, 1, 0, Easing.Linear,
                () => { oldButton.IsVisible = false; }));
            animation.Add(.5, 1, new Animation(r => { newButton.Opacity = r; }, 0, 1));

            return animation;
        }
    }
}

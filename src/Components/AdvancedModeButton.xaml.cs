/*
 * A frame that acts as a toggle-style button: a tap dims its opacity by 0.5 and restores it over
 * 250 ms, and runs the bound Command with CommandParameter once the dimming half ends. Its
 * background color and the visibility of CheckImage follow IsActive. They are applied in the
 * constructor and again whenever IsActive changes, through OnPropertyChanged.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedModeButton : Frame
    {
        public AdvancedModeButton()
        {
            InitializeComponent();
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // Taps that arrive while the "Tap" animation is still running are dropped, so
                    // rapid taps cannot run the command twice or capture an opacity value that is
                    // mid-fade.
                    if (this.AnimationIsRunning("Tap"))
                    {
                        return;
                    }

                    // Captured once so both halves animate relative to the same starting value;
                    // for example, from 1.0 the opacity goes to 0.5 and then back to 1.0.
                    var currentOpacity = Opacity;

                    // gesture triggers action
                    var opacityAnimation = new Animation(x => Opacity = currentOpacity - (x * 0.5), finished: () =>
                    {
                        // Runs when the fade-out half finishes, about 125 ms after the tap; a null
                        // Command is skipped.
                        Command?.Execute(CommandParameter);
                    });

                    // animate back to normal
                    var recoverAnimation = new Animation(x => Opacity = (currentOpacity - 0.5) + (x * 0.5));

                    var rootAnimation = new Animation();
                    rootAnimation.Add(0, 0.5, opacityAnimation);
                    rootAnimation.Add(0.5, 1, recoverAnimation);
                    // Ticks every 16 ms for 250 ms in total, and each child animation gets half of
                    // that time.
                    rootAnimation.Commit(this, "Tap", 16, 250);
                })
            });
            // Applies the colors for the default IsActive value of false before any binding sets
            // it.
            SetIsActive();
        }

        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(AdvancedModeButton), false, BindingMode.TwoWay);

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AdvancedModeButton), null, BindingMode.TwoWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(AdvancedModeButton), null, BindingMode.TwoWay);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only changes to IsActive trigger a repaint; other properties are handled by the base
            // class alone.
            if (IsActiveProperty.PropertyName == propertyName)
            {
                SetIsActive();
            }
        }

        private void SetIsActive()
        {
            if (IsActive)
            {
                // The value is cast directly to Color, so the application resources must define
                // both keys as Color values.
                BackgroundColor = (Color)Application.Current.Resources["ActiveGreen"];
            }
            else
            {
                BackgroundColor = (Color)Application.Current.Resources["InactiveDark"];
            }

            CheckImage.IsVisible = IsActive;
        }
    }
}

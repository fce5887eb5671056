/*
 * Exposes two display strings as bindable properties, so a page can bind them into the XAML layout
 * that InitializeComponent loads. Both go through GetValue and SetValue, and both start as null
 * because no default value is given.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandedDisplay : ContentView
    {
        public ExpandedDisplay()
        {
            // The two display lines, large.
            InitializeComponent();
        }

        public static readonly BindableProperty TopDisplayTextProperty =
            BindableProperty.Create(nameof(TopDisplayText), typeof(string), typeof(ExpandedDisplay));

        public string TopDisplayText
        {
            get => (string)GetValue(TopDisplayTextProperty);
            set => SetValue(TopDisplayTextProperty, value);
        }

        public static readonly BindableProperty BottomDisplayTextProperty =
            BindableProperty.Create(nameof(BottomDisplayText), typeof(string), typeof(ExpandedDisplay));

        public string BottomDisplayText
        {
            get => (string)GetValue(BottomDisplayTextProperty);
            set => SetValue(BottomDisplayTextProperty, value);
        }
    }
}

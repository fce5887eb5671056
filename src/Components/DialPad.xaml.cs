/*
 * Exposes two display strings and a command as bindable properties, so a page can bind them into
 * the XAML layout that InitializeComponent loads. Each wrapper reads and writes through GetValue
 * and SetValue, so a binding, a style or a direct set all end up in the same stored value. No
 * default value or change callback is given, so both strings and the command start as null until
 * something sets them.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIRIREX.Remote.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialPad : ContentView
    {
        public DialPad()
        {
            // Each key runs DialCommand with its own text.
            InitializeComponent();
        }

        public static readonly BindableProperty TopDisplayTextProperty =
            BindableProperty.Create(nameof(TopDisplayText), typeof(string), typeof(DialPad));

        public string TopDisplayText
        {
            get => (string)GetValue(TopDisplayTextProperty);
            set => SetValue(TopDisplayTextProperty, value);
        }

        public static readonly BindableProperty BottomDisplayTextProperty =
            BindableProperty.Create(nameof(BottomDisplayText), typeof(string), typeof(DialPad));

        public string BottomDisplayText
        {
            get => (string)GetValue(BottomDisplayTextProperty);
            set => SetValue(BottomDisplayTextProperty, value);
        }

        /// <summary>
        /// Typed as ICommand, so any command object, such as one from a view model, can be bound
        /// here.
        /// </summary>
        public static readonly BindableProperty DialCommandProperty =
            BindableProperty.Create(nameof(DialCommand), typeof(ICommand), typeof(DialPad));

        public ICommand DialCommand
        {
            get => (ICommand)GetValue(DialCommandProperty);
            set => SetValue(DialCommandProperty, value);
        }
    }
}

using PRIRIREX.Remote.Effects;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Components
{
    /// <summary>
    /// An Entry with the platform's EntryInputEffect attached.
    /// </summary>
    public class EnhancedEntry : Entry
    {
        public EnhancedEntry()
        {
            Effects.Add(new EntryInputEffect());
        }
    }
}

/*
 * Lets shared Xamarin.Forms code attach the platform effect registered as
 * PRIRIREX.EntryInputEffect.
 */
using Xamarin.Forms;

namespace PRIRIREX.Remote.Effects
{
    public class EntryInputEffect : RoutingEffect
    {
        public EntryInputEffect()
            : base("PRIRIREX.EntryInputEffect")
        {
        }
    }
}

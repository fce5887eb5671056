/*
 * Recolours an SVG view: whenever Color changes, the ColorProperty callback runs SetTint, which
 * swaps in a single solid tint built from the colour's hex text.
 */
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace PRIRIREX.Remote.Components
{
    /// <summary>
    /// An SVG icon drawn in a single Color.
    /// </summary>
    public class SvgImage : SvgCachedImage
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SvgImage), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((SvgImage)bindable).SetTint());

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// SetTint runs only on a change, so a view left at Color.Default gets no tint at all.
        /// </summary>
        private void SetTint()
        {
            Transformations = new List<ITransformation>
            {
                new TintTransformation { HexColor = Color.ToHex(), EnableSolidColor = true }
            };
        }
    }
}

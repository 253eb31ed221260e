/*
 * An entry with plain, non-bindable padding, alignment and index properties.
 */
using System;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class RoundedEntry : Entry
    {
        public Thickness Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public int Index { get; set; }
    }
}

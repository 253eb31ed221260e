/*
 * A button with two plain, non-bindable properties: an alignment and an index.
 */
using System;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class RoundedButton : Button
    {
        public TextAlignment TextAlignment { get; set; }
        public int Index { get; set; }
    }
}

/*
 * Entry that raises OnBackspace only when OnBackspacePressed is called; it does not detect the key
 * itself.
 */
using System;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class CustomEntryWithDeleteEvent : Entry
    {
        public event BackspaceEventHandler OnBackspace;
        public delegate void BackspaceEventHandler(object sender, EventArgs e);

        public void OnBackspacePressed()
        {
            // Handlers receive null as the event arguments.
            OnBackspace?.Invoke(this, null);
        }
    }
}

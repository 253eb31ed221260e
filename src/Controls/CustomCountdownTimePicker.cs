/*
 * SfPicker with two columns, whole hours and half-hour steps, for picking a countdown length.
 * Nothing is shown until PopulateTimeCollection runs and assigns Time to ItemsSource.
 */
namespace MobileControls.Controls
{
    using System.Collections.ObjectModel;
    using Syncfusion.SfPicker.XForms;

    public class CustomCountdownTimePicker : SfPicker
    {
        public ObservableCollection<object> Time { get; set; }
        public ObservableCollection<string> Headers { get; set; }

        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;
        public CustomCountdownTimePicker()
        {
        }

        public void PopulateTimeCollection()
        {
            Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();

            // Adds nine hour labels; the custom format pads and appends, so 3 becomes "03 h",
            // running from "00 h" to "08 h".
            for (int i = 0; i < 9; i++)
            {
                Hour.Add(i.ToString("00 h"));
            }

            Minute.Add("00 m");
            Minute.Add("30 m");

            //Create Hour and Minutes collection and add it in Time collection.
            Time.Add(Hour);
            Time.Add(Minute);

            // Each call builds new Time, Hour and Minute collections, so references kept from an
            // earlier call no longer reach the picker.
            this.ItemsSource = Time;
        }
    }
}

/*
 * Builds the column data for a Syncfusion SfPicker acting as a time picker. PopulateTimeCollection
 * fills hour and minute columns, plus an AM/PM column in 12-hour mode, and assigns them as
 * ItemsSource, so both flags must be set before calling it.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;
using Syncfusion.SfPicker.XForms;

namespace MobileControls.Controls
{
    public class CustomTimePicker : SfPicker
    {
        public ObservableCollection<object> Time { get; set; }
        public ObservableCollection<string> Headers { get; set; }
        public ObservableCollection<object> AmPm;
        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;

        public bool IsTwentyFourHourFormat = true;

        public bool isQuarterHour = false;
        public CustomTimePicker()
        {

        }

        /// <summary>
        /// Replaces every collection on each call, so repeated calls rebuild rather than append.
        /// </summary>
        public void PopulateTimeCollection()
        {
            Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();

            // Always filled, but used as a column only in 12-hour mode.
            AmPm = new ObservableCollection<object>() { "AM", "PM" };
            if (IsTwentyFourHourFormat)
            {
                for(int i = 0; i < 24; i++)
                {
                     Hour.Add(i.ToString("00"));
                }
            }
            else
            {
                // The 12-hour list runs "12", "1" … "11", giving 12 entries.
                Hour.Add(12.ToString("0"));
                for(int i = 1; i < 12; i++)
                {
                    Hour.Add(i.ToString("0"));
                }
            }
            if (!isQuarterHour)
            {
                for (int i = 0; i < 60; i++)
                {
                    // Pads single digits so minutes read "00" through "59".
                    if (i < 10)
                    {
                        Minute.Add("0"+i.ToString());
                    }
                    else
                        Minute.Add($"{i}");
                }
            }
            else
            {
                Minute.Add("00");
                Minute.Add("15");
                Minute.Add("30");
                Minute.Add("45");
            }
            // Column order is hour, minute, then AM/PM.
            Time.Add(Hour);
            Time.Add(Minute);

            if (!IsTwentyFourHourFormat)
            {
                Time.Add(AmPm);
            }

            ItemsSource = Time;
        }
    }
}

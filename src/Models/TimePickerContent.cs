/*
 * Backs a time picker dialog whose columns are built when the content loads. OnContentLoaded calls
 * PopulateTimeCollection, which fills Time with an hour column, a minute column and, in 12-hour
 * mode, an AM/PM column, so IsTwentyFourHourFormat and isQuarterHour must be set before loading.
 * SelectedTime stores the chosen entries as a collection of strings in the same column order and
 * converts to and from TimeSpan, so callers can work with a plain time value.
 */
using MobileControls.Common.Utils;
using MobileControls.Models.Interfaces;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MobileControls.Models
{
    public class TimePickerContent : BindableBase, ICommonDialogContent
    {
        private ObservableCollection<object> _Time = new ObservableCollection<object>();
        public ObservableCollection<object> Time
        {
            get { return _Time; }
        }
        /// <summary>
        /// Column sources that PopulateTimeCollection rebuilds on every load.
        /// </summary>
        private ObservableCollection<object> AmPm;
        private ObservableCollection<object> Minute;
        private ObservableCollection<object> Hour;
        private object _selectedItem;

        public bool isQuarterHour = false;

        public object SelectedTime
        {
            get
            {
                var stackTrace = new StackTrace(true);
                // When the immediate caller is a method named InternalInvoke, the raw column
                // collection is returned untouched; every other caller gets a TimeSpan built from
                // it.
                if (_selectedItem == null || stackTrace.GetFrame(1).GetMethod().Name == "InternalInvoke")
                    return _selectedItem;

                else
                {
                    var requiredValue = (ObservableCollection<object>)_selectedItem;
                    if (IsTwentyFourHourFormat)
                    {
                        // In 24-hour mode the collection holds hour then minute, so "09","05"
                        // becomes 09:05:00.
                        return new TimeSpan(Convert.ToInt32(requiredValue[0]), Convert.ToInt32(requiredValue[1]), 0);
                    }
                    else
                    {
                        int hour = Convert.ToInt32(requiredValue[0]);
                        // Maps the 12-hour clock back to 0-23: 12 AM becomes 0, 3 PM becomes 15,
                        // and 12 PM stays 12.
                        if (hour == 12 && (string)requiredValue[2] == "AM")
                        {
                            hour = 0;
                        }
                        else if ((string)requiredValue[2] == "PM" && hour != 12)
                        {
                            hour += 12;
                        }

                        return new TimeSpan(hour, Convert.ToInt32(requiredValue[1]), 0);
                    }
                }

            }
            set
            {
                switch (value)
                {
                    // A TimeSpan is split into the column strings the picker lists; any other
                    // value, including an existing collection or null, is stored as it is.
                    case TimeSpan timeSpan:
                        {
                            var collection = new ObservableCollection<object>();

                            if (IsTwentyFourHourFormat)
                            {
                                collection.Add(timeSpan.Hours.ToString("00"));
                                collection.Add(timeSpan.Minutes.ToString("00"));
                            }
                            else
                            {
                                // Hours use the "0" format to match the unpadded 12-hour column,
                                // so 15:05 gives "3","05","PM" and 00:30 gives "12","30","AM".
                                collection.Add(timeSpan.Hours > 12 ? (timeSpan.Hours - 12).ToString("0") : timeSpan.Hours == 0 ? "12" : timeSpan.Hours.ToString("0"));
                                collection.Add(timeSpan.Minutes.ToString("00"));
                                collection.Add(timeSpan.Hours >= 12 ? "PM" : "AM");
                            }

                            SetProperty(ref _selectedItem, collection);
                            break;
                        }

                    default:
                        SetProperty(ref _selectedItem, value);
                        break;
                }
            }
        }

        private double _pickerHeight = 191;
        private double _pickerWidth = 160;
        /// <summary>
        /// Read both when converting SelectedTime and when building columns, so changing it after a
        /// time is set leaves the stored strings in the old layout while the getter reads them with
        /// the new one.
        /// </summary>
        public bool IsTwentyFourHourFormat = true;

        /// <summary>
        /// Height of Picker popup
        /// </summary>
        public double PickerHeight
        {
            get
            {
                return _pickerHeight;
            }
            set
            {
                SetProperty(ref _pickerHeight, value);
            }
        }

        /// <summary>
        /// Width of Picker popup
        /// </summary>
        public double PickerWidth
        {
            get
            {
                return _pickerWidth;
            }
            set
            {
                SetProperty(ref _pickerWidth, value);
            }
        }

        public Func<Task> OnContentLoaded => async () => { await PopulateTimeCollection(); };

        public Type ViewType => typeof(ContentViews.TimePickerView);

        private Color _selectedTextColor = Color.FromHex("#FF4D3A83");

        public Color SelectedTextColor
        {
            get { return _selectedTextColor; }
            set { SetProperty(ref _selectedTextColor, value); }
        }

        private Color? _unselectedTextColor = null;

        public Color? UnSelectedTextColor
        {
            get { return _unselectedTextColor; }
            set { SetProperty(ref _unselectedTextColor, value); }
        }
        private async Task PopulateTimeCollection()
        {
            // A new collection replaces the old one instead of clearing it, so repeated loads do
            // not stack extra columns. Because the field is assigned directly, the
            // RaisePropertyChanged call at the end is what tells bindings to read Time again.
            _Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            AmPm = new ObservableCollection<object> { "AM", "PM" };

            if (IsTwentyFourHourFormat)
            {
                for (int i = 0; i < 24; i++)
                {
                    Hour.Add(i.ToString("00"));
                }
            }
            else
            {
                // The 12-hour column starts with "12" followed by "1" to "11", matching the order
                // of a clock face from midnight or noon.
                Hour.Add((12).ToString("0"));
                for (int i = 1; i < 12; i++)
                {
                    Hour.Add((i).ToString("0"));
                }
            }

            if (!isQuarterHour)
            {
                // Minutes are zero-padded to two digits, giving "00" to "59".
                for (int j = 0; j < 60; j++)
                {
                    if (j < 10)
                    {
                        Minute.Add("0" + j.ToString());
                    }
                    else
                        Minute.Add(j.ToString());

                }
            }
            else
            {
                // Quarter-hour mode offers only these four minute values.
                Minute.Add("00");
                Minute.Add("15");
                Minute.Add("30");
                Minute.Add("45");
            }

            Time.Add(Hour);
            Time.Add(Minute);

            if (!IsTwentyFourHourFormat)
            {
                Time.Add(AmPm);
            }

            RaisePropertyChanged("Time");
        }
    }
}

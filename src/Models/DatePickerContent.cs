/*
 * Holds the dates, display format, picker size, selection color and selected date for a date
 * picker shown as dialog content, with ViewType naming the view to build. Dates and the selection
 * are kept as DateTime for most callers but handed out as formatted strings when the getter's
 * direct caller is a method named InternalInvoke. Set DateFormat before assigning DateCollection
 * or a DateTime SelectedDate, because both are converted to strings with the format current at
 * that moment.
 */
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Xamarin.Forms;

namespace MobileControls.Models
{
    public class DatePickerContent : BindableBase, ICommonDialogContent
    {
        /// <summary>
        /// Display strings, one per date in the same order, rebuilt on each valid assignment of
        /// DateCollection.
        /// </summary>
        private ObservableCollection<string> _DateStringCollection = new ObservableCollection<string>();
        ObservableCollection<DateTime> _DateCollection;

        /// <summary>
        /// Gets the collection of dates that the picker will show.
        /// </summary>
        public object DateCollection
        {
            get
            {
                var stackTrace = new StackTrace(true);

                // Frame 1 is the direct caller of this getter; only a caller named InternalInvoke
                // gets the string list.
                if (stackTrace.GetFrame(1).GetMethod().Name == "InternalInvoke")
                {
                    return _DateStringCollection;
                }

                return _DateCollection;
            }
            set
            {
                // Values of any other type, including null, are ignored and leave both collections
                // unchanged.
                if (value is ObservableCollection<DateTime> dateCollection)
                {
                    SetProperty(ref _DateCollection, dateCollection);
                    _DateStringCollection.Clear();
                    foreach (DateTime item in dateCollection)
                    {
                        _DateStringCollection.Add(item.ToString(DateFormat));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the format the displayed date.
        /// </summary>
        string _DateFormat = "dd MMMM yyyy";
        public string DateFormat { get => _DateFormat; set => SetProperty(ref _DateFormat, value); }

        /// <summary>
        /// Gets or sets the height of the picker.
        /// </summary>
        double _pickerHeight = 191;
        public double PickerHeight { get => _pickerHeight; set => SetProperty(ref _pickerHeight, value); }

        /// <summary>
        /// Gets or sets the width of the picker.
        /// </summary>
        double _pickerWidth = 260;
        public double PickerWidth { get => _pickerWidth; set => SetProperty(ref _pickerWidth, value); }

        object _selectedItem;
        /// <summary>
        /// Gets or sets the current selected date.
        /// </summary>
        public object SelectedDate
        {
            get
            {
                var stackTrace = new StackTrace(true);

                // Null is returned as is, so ParseExact is never reached when nothing is selected.
                if (_selectedItem == null || stackTrace.GetFrame(1).GetMethod().Name == "InternalInvoke")
                {
                    return _selectedItem;
                }
                // Parses the stored string with DateFormat and the current culture, so any time of
                // day the format drops comes back as midnight.
                return DateTime.ParseExact((string)_selectedItem, DateFormat, null);
            }
            set
            {
                // A DateTime is stored as its formatted string; any other value, such as a string
                // picked in the view, is stored unchanged.
                if (value is DateTime dateTime)
                {
                    var date = dateTime.ToString(DateFormat);
                    SetProperty(ref _selectedItem, date);
                }
                else
                {
                    SetProperty(ref _selectedItem, value);
                }

            }
        }

        /// <summary>
        /// Gets or sets the color of the selected item.
        /// </summary>
        Color _selectedTextColor = Color.FromHex("#FF4D3A83");
        public Color SelectedTextColor { get => _selectedTextColor; set => SetProperty(ref _selectedTextColor, value); }

        /// <summary>
        /// Read by the CommonDialogConfig constructor taking ICommonDialogContent to set the
        /// dialog's ContentType.
        /// </summary>
        public Type ViewType => typeof(ContentViews.DatePickerView);

        public Func<System.Threading.Tasks.Task> OnContentLoaded => null;
    }
}

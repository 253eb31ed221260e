/*
 * Holds the settings for a calendar dialog: date limits, selection mode, selected date or range,
 * and month-view styling. ViewType names CalendarView as the view that displays it. Each property
 * except DateSelectionColor and MonthViewSettings raises change notifications through SetProperty.
 */
using MobileControls.ContentViews;
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode;

namespace MobileControls.Models
{
    public class CalendarContent : BindableBase, ICommonDialogContent
    {
        private DateTime? _MinimumDate = null;
        public DateTime? MinimumDate
        {
            get { return _MinimumDate; }
            set { SetProperty(ref _MinimumDate, value); }
        }

        private DateTime? _MaximumDate = null;
        public DateTime? MaximumDate
        {
            get { return _MaximumDate; }
            set { SetProperty(ref _MaximumDate, value); }
        }
        private SelectionMode _SelectionMode;
        public SelectionMode SelectionMode
        {
            get { return _SelectionMode; }
            set { SetProperty(ref _SelectionMode, value); }
        }

        public MonthViewSettings MonthViewSettings { get; private set; }

        /// <summary>
        /// Reads and writes straight through to MonthViewSettings, so a change raises no
        /// notification from this object.
        /// </summary>
        public Color DateSelectionColor
        {
            get
            {
                return MonthViewSettings.DateSelectionColor;
            }
            set
            {
                MonthViewSettings.DateSelectionColor = value;
            }
        }

        /// <summary>
        /// Creates MonthViewSettings up front so DateSelectionColor can use it without a null
        /// check.
        /// </summary>
        public CalendarContent()
        {
            MonthViewSettings = new MonthViewSettings();

        }

        private SelectionRange _SelectionRange;
        public SelectionRange SelectionRange
        {
            get { return _SelectionRange; }
            set { SetProperty(ref _SelectionRange, value); }
        }

        /// <summary>
        /// Always null, so there is no callback to run when the content loads.
        /// </summary>
        public Func<Task> OnContentLoaded => null;

        private DateTime? _SelectedDate;
        public DateTime? SelectedDate
        {
            get { return _SelectedDate; }
            set { SetProperty(ref _SelectedDate, value); }
        }

        public Type ViewType => typeof(CalendarView);
    }
}

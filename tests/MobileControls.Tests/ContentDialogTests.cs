using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using MobileControls.Common;
using MobileControls.Dialogs;
using MobileControls.Models;
using PhoneStandIn;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xunit;
using SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode;

namespace MobileControls.Tests
{
    public class ContentDialogTests
    {
        /// <summary>
        /// Wraps the content in a CommonDialogConfig and opens the CommonDialog under the name
        /// "CommonDialog", with that config as its "commonDialogConfig" parameter. It returns the
        /// first view of type T among the page's descendants. The explicit cast throws
        /// InvalidCastException when the content does not implement ICommonDialogContent, and First
        /// throws when no T is found.
        /// </summary>
        static T Open<T>(TestApp app, object content) where T : View =>
            app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", new CommonDialogConfig((Models.Interfaces.ICommonDialogContent)content))
                .Descendants().OfType<T>().First();

        [Fact]
        public void DatePickerShowsTheDatesAsTextAndGivesTheChoiceBackAsADate()
        {
            var app = Host.Start();
            var content = CommonDialogContentTypes.GetDatePicker();
            // A new date picker content has no date until one is chosen.
            Assert.Null(content.SelectedDate);
            content.DateCollection = new ObservableCollection<DateTime> { new DateTime(2026, 1, 1), new DateTime(2026, 1, 2) };
            var picker = Open<SfPicker>(app, content);

            // With no DateFormat set, each date reaches the picker as text with the day, the full
            // month name and the year: 1 January 2026 becomes "01 January 2026".
            Assert.Equal(new[] { "01 January 2026", "02 January 2026" }, picker.ItemsSource.Cast<string>());
            picker.SelectedItem = "01 January 2026";
            // While accessibility is off, a choice records no text. Once Enabled, the next choice
            // is recorded once, as the chosen text, and is also read back into the content as a
            // DateTime.
            Assert.Empty(Phone.Accessibility.Texts);
            Phone.Accessibility.Enabled = true;
            picker.SelectedItem = "02 January 2026";
            Assert.Equal(new DateTime(2026, 1, 2), content.SelectedDate);
            Assert.Equal(new[] { "02 January 2026" }, Phone.Accessibility.Texts);

            // Under en-US, a plain parse would read "03/05/2027" as 5 March and would reject
            // "14/05/2027". Getting 3 May and 14 May therefore shows that the content parses the
            // picker text with its own DateFormat.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                content = CommonDialogContentTypes.GetDatePicker();
                content.DateFormat = "dd/MM/yyyy";
                content.DateCollection = new ObservableCollection<DateTime> { new DateTime(2027, 5, 3), new DateTime(2027, 5, 14) };
                picker = Open<SfPicker>(app, content);
                picker.SelectedItem = "03/05/2027";
                Assert.Equal(new DateTime(2027, 5, 3), content.SelectedDate);
                picker.SelectedItem = "14/05/2027";
                Assert.Equal(new DateTime(2027, 5, 14), content.SelectedDate);
            }
            finally
            {
                // The thread's culture is put back even when an assertion fails, so later tests on
                // this thread keep the culture they expect.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CalendarGetsItsSettingsAndGivesBackTheChosenDateOrRange()
        {
            var app = Host.Start();
            var content = CommonDialogContentTypes.GetCalendar();
            content.MinimumDate = new DateTime(2026, 1, 1);
            content.MaximumDate = new DateTime(2026, 12, 31);
            content.SelectionMode = SelectionMode.RangeSelection;
            content.DateSelectionColor = Color.Red;
            var calendar = Open<SfCalendar>(app, content);

            // Each content setting lands on the calendar under the calendar's own name:
            // MinimumDate as MinDate, MaximumDate as MaxDate, and DateSelectionColor inside a
            // MonthViewSettings object.
            Assert.Equal(new DateTime(2026, 1, 1), calendar.MinDate);
            Assert.Equal(new DateTime(2026, 12, 31), calendar.MaxDate);
            Assert.Equal(SelectionMode.RangeSelection, calendar.SelectionMode);
            Assert.Equal(Color.Red, calendar.MonthViewSettings.DateSelectionColor);
            // The calendar's two-way SelectedDate and SelectedRange carry a choice back to the
            // content. Assert.Same shows that the range reaches the content as the very object set
            // on the calendar.
            calendar.SelectedDate = new DateTime(2026, 3, 4);
            Assert.Equal(new DateTime(2026, 3, 4), content.SelectedDate);
            var range = new SelectionRange(new DateTime(2026, 3, 4), new DateTime(2026, 3, 8));
            calendar.SelectedRange = range;
            Assert.Same(range, content.SelectionRange);
        }

        [Fact]
        public void TimePickerTwentyFourHours()
        {
            var app = Host.Start();
            Phone.Accessibility.Enabled = true;
            var content = CommonDialogContentTypes.GetTimePicker();
            Assert.Null(content.SelectedTime);
            content.SelectedTime = new TimeSpan(9, 5, 0);
            var picker = Open<SfPicker>(app, content);

            // In 24-hour format the picker gets two columns, 24 hours and 60 minutes. The
            // content's 9:05 is preselected as the zero-padded values "09" and "05".
            var columns = picker.ItemsSource.Cast<ObservableCollection<object>>().ToList();
            Assert.Equal(2, columns.Count);
            Assert.Equal(24, columns[0].Count);
            Assert.Equal(60, columns[1].Count);
            Assert.Equal(new object[] { "09", "05" }, (ObservableCollection<object>)picker.SelectedItem);

            // A choice of one value per column is read back as 17:45, and the accessibility text
            // joins the column values with spaces.
            picker.SelectedItem = new ObservableCollection<object> { "17", "45" };
            Assert.Equal(new TimeSpan(17, 45, 0), content.SelectedTime);
            Assert.Equal("17 45", Phone.Accessibility.Texts.Last());
        }

        /// <summary>
        /// The cases cover the hours where 12-hour and 24-hour time differ: 12 AM is hour 0, 1 PM
        /// is hour 13, and 12 PM stays 12.
        /// </summary>
        [Theory]
        [InlineData("12", "AM", 0)]
        [InlineData("1", "PM", 13)]
        [InlineData("12", "PM", 12)]
        public void TimePickerTwelveHoursInQuarters(string hour, string half, int expectedHour)
        {
            var app = Host.Start();
            Phone.Accessibility.Enabled = true;
            var content = CommonDialogContentTypes.GetTimePicker();
            content.IsTwentyFourHourFormat = false;
            content.isQuarterHour = true;
            var picker = Open<SfPicker>(app, content);

            // The 12-hour quarter-hour picker lists "12" as its first hour, offers minutes only in
            // steps of 15, and adds a third column for AM and PM.
            var columns = picker.ItemsSource.Cast<ObservableCollection<object>>().ToList();
            Assert.Equal("12", columns[0][0]);
            Assert.Equal(new object[] { "00", "15", "30", "45" }, columns[1]);
            Assert.Equal(new object[] { "AM", "PM" }, columns[2]);

            picker.SelectedItem = new ObservableCollection<object> { hour, "15", half };
            Assert.Equal(new TimeSpan(expectedHour, 15, 0), content.SelectedTime);
            Assert.Equal($"{hour} 15 {half}", Phone.Accessibility.Texts.Last());

            // Setting the time on the content moves the picker's selection too. For example, 13:30
            // shows as "1", "30", "PM", with the hour unpadded.
            content.SelectedTime = new TimeSpan(expectedHour, 30, 0);
            Assert.Equal(new object[] { hour, "30", half }, (ObservableCollection<object>)picker.SelectedItem);
        }
    }
}

/*
 * Factory methods that each return a new instance of one dialog content type. No instance is
 * cached, so every caller gets its own object and changes to one dialog's content never reach
 * another.
 */
using MobileControls.Models;

namespace MobileControls.Common
{
    public static class CommonDialogContentTypes
    {
        public static DatePickerContent GetDatePicker()
        {
            return new DatePickerContent();
        }

        public static CalendarContent GetCalendar()
        {
            return new CalendarContent();
        }

        public static TimePickerContent GetTimePicker()
        {
            return new TimePickerContent();
        }
        public static MultiParagraphContent GetMultiParagrah()
        {
            return new MultiParagraphContent();
        }

        public static EntryContent GetEntry()
        {
            return new EntryContent();
        }

        public static RadioButtonContent GetRadioButtons()
        {
            return new RadioButtonContent();
        }
    }
}

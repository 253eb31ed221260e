/*
 * Checks EntryContent validation. ValidateProperties fails on an empty EntryText, marks it in
 * Errors and raises ErrorsChanged with the property name. Setting text clears the error, and
 * turning validation off lets an empty text pass. SetAllErrors replaces the errors with ones
 * supplied from outside.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MobileControls.Common;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using MobileControls.Models;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    public class EntryContentTests
    {
        [Fact]
        public void EntryTextIsRequired()
        {
            Host.Start();
            var content = CommonDialogContentTypes.GetEntry();
            var changed = new List<string>();
            // Collects the property name of each ErrorsChanged event, so the test can check that
            // one event for EntryText is raised.
            content.ErrorsChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.False(content.ValidateProperties());
            Assert.True(content.Errors["EntryText"]);
            Assert.Equal(new[] { "EntryText" }, changed);

            content.EntryText = "Living room";
            Assert.True(content.ValidateProperties());
            Assert.False(content.Errors["EntryText"]);
            Assert.Empty(content.GetAllErrors());

            // With IsValidationEnabled false, ValidateProperties returns true even though the text
            // is empty.
            content.EntryText = "";
            content.IsValidationEnabled = false;
            Assert.True(content.ValidateProperties());
        }

        [Fact]
        public void SetAllErrorsReplacesTheErrors()
        {
            // Built directly, without Host.Start.
            var content = new EntryContent();
            content.SetAllErrors(new Dictionary<string, ReadOnlyCollection<string>> { { "EntryText", new ReadOnlyCollection<string>(new[] { "Taken" }) } });
            Assert.True(content.Errors["EntryText"]);
            Assert.Equal(new[] { "Taken" }, content.GetAllErrors()["EntryText"]);
        }
    }
}

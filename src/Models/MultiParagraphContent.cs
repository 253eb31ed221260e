/*
 * Holds an observable list of Paragraph items as dialog content and reports MultiParagraphView as
 * its view type. Replacing the whole list through TextCollection raises change notification, while
 * edits made inside the list go through the collection itself.
 */
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace MobileControls.Models
{
    public class MultiParagraphContent : BindableBase, ICommonDialogContent
    {
        private ObservableCollection<Paragraph> _TextCollection = new ObservableCollection<Paragraph>();

        public ObservableCollection<Paragraph> TextCollection
        {
            get { return _TextCollection; }
            set { SetProperty(ref _TextCollection, value); }
        }
        public Type ViewType => typeof(ContentViews.MultiParagraphView);

        /// <summary>
        /// Null, so this content has no extra work to run once it has loaded.
        /// </summary>
        public Func<Task> OnContentLoaded => null;
    }
}

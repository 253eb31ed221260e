using System;
using System.Threading.Tasks;

namespace MobileControls.Models.Interfaces
{
    /// <summary>
    /// Describes dialog content by the view type to show and an asynchronous callback.
    /// </summary>
    public interface ICommonDialogContent
    {
        Type ViewType { get; }
        Func<Task> OnContentLoaded { get; }
    }
}

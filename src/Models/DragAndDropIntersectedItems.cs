/*
 * Pairs the object being dragged with the object it intersects.
 */
namespace MobileControls.Models
{
    public class DragAndDropIntersectedItems
    {
        public object DraggedObject { get; set; }
        public object IntersectedObject { get; set; }
    }
}

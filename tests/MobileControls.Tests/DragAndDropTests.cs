/*
 * Drives DragAndDropCollectionView through its tap and pan gestures over a four-item
 * ObservableCollection. Show starts the host, builds the view with a Label template bound to the
 * item itself, and pushes it inside a ContentPage so it gets laid out. Frames finds the item
 * frames by their string binding context. Drag replays a pan start, one move and a completion on a
 * frame. The tests then check the collection order, the frame bounds, and the results of taps,
 * grouping and deletion.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MobileControls.Controls;
using MobileControls.Models;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    public class DragAndDropTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts from A, B, C, D.
        /// </summary>
        readonly ObservableCollection<string> items = new ObservableCollection<string> { "A", "B", "C", "D" };

        DragAndDropCollectionView Show()
        {
            var app = Host.Start();
            var grid = new DragAndDropCollectionView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, ".");
                    return label;
                }),
                ItemsList = items
            };
            // Waiting on the push ensures the page is shown and laid out before frames are
            // queried.
            app.MainPage.Navigation.PushAsync(new ContentPage { Content = grid }).Wait();
            return grid;
        }

        /// <summary>
        /// Keeps only frames whose content is bound to an item string, leaving out other frames in
        /// the view.
        /// </summary>
        static List<Frame> Frames(DragAndDropCollectionView grid) =>
            grid.Descendants().OfType<Frame>().Where(frame => frame.Content.BindingContext is string).ToList();

        /// <summary>
        /// Single fails if the item has no frame or has several.
        /// </summary>
        static Frame Frame(DragAndDropCollectionView grid, string item) => Frames(grid).Single(frame => (string)frame.Content.BindingContext == item);

        /// <summary>
        /// x and y are the total offset from the pan start, and the shared gesture id 1 ties the
        /// three events together. waitMilliseconds holds the pan before release: the grouping test
        /// passes 1500, while the other drags release at once.
        /// </summary>
        static void Drag(Frame frame, double x, double y, int waitMilliseconds = 0)
        {
            var pan = (IPanGestureController)frame.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            pan.SendPanStarted(frame, 1);
            pan.SendPan(frame, x, y, 1);
            Thread.Sleep(waitMilliseconds);
            pan.SendPanCompleted(frame, 1);
        }

        [Fact]
        public void LaysOutOneFramePerItemInColumnsAndTapsGiveTheItem()
        {
            var grid = Show();
            object tapped = null;
            grid.ItemTappedCommand = new Command(item => tapped = item);

            // Worked layout with two columns: frames are 130 square, and columns and rows are 150
            // apart starting at 10. D, the fourth item, sits in row 2 column 2 at (160,160). E,
            // the fifth, starts row 3 at (10,310). Removing B moves C to index 1 at (160,10).
            Assert.Equal(2, grid.ColumnNumber);
            Assert.Equal(new[] { "A", "B", "C", "D" }, Frames(grid).Select(frame => ((Label)frame.Content).Text));
            Assert.Equal(new Rectangle(160, 160, 130, 130), Frame(grid, "D").Bounds);

            items.Add("E");
            Assert.Equal(new Rectangle(10, 310, 130, 130), Frame(grid, "E").Bounds);
            items.Remove("B");
            Assert.Equal(new[] { "A", "C", "D", "E" }, Frames(grid).Select(frame => ((Label)frame.Content).Text));
            Assert.Equal(new Rectangle(160, 10, 130, 130), Frame(grid, "C").Bounds);

            // PopulateCollection rebuilds the grid after the size change. A 200-wide view gives
            // one column of 180-square frames 200 apart, so C at index 1 moves to y 210.
            grid.ViewSize = new Size(200, 200);
            grid.PopulateCollection();
            Assert.Equal(1, grid.ColumnNumber);
            Assert.Equal(new Rectangle(10, 210, 180, 180), Frame(grid, "C").Bounds);

            // The tap goes through the recognizer itself, and ItemTappedCommand receives the item
            // bound to the frame.
            var tap = Frame(grid, "C").GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            tap.SendTapped(Frame(grid, "C"));
            Assert.Equal("C", tapped);
        }

        [Fact]
        public void DropOnAnotherPlaceMovesTheItem()
        {
            var grid = Show();
            var c = Frame(grid, "C");
            var pan = (IPanGestureController)c.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            // A pan that is cancelled leaves the order untouched, as the later assertion with C in
            // place shows.
            pan.SendPanStarted(c, 1);
            pan.SendPan(c, 0, 50, 1);
            pan.SendPanCanceled(c, 1);
            // Moving A right by one column step drops it on B's place, and A ends up after B.
            Drag(Frame(grid, "A"), 150, 0);
            Assert.Equal(new[] { "B", "A", "C", "D" }, items);
        }

        [Fact]
        public void HoverOverMoreThanHalfOfAnotherItemGroupsThemOnRelease()
        {
            var grid = Show();
            var asked = new List<DragAndDropIntersectedItems>();
            // CanGroupQuery records each pair it is asked about and allows grouping. GroupAction
            // writes the merged text into IntersectedObject, which replaces B in the collection
            // while A is removed.
            grid.CanGroupQuery = pair => { asked.Add(pair); return Task.FromResult(true); };
            grid.GroupAction = pair => { pair.IntersectedObject = pair.DraggedObject + "+" + pair.IntersectedObject; return Task.FromResult(true); };

            Drag(Frame(grid, "A"), 60, 0, 1500);
            Assert.Equal("A", asked[0].DraggedObject);
            Assert.Equal("B", asked[0].IntersectedObject);
            Assert.Equal(new[] { "A+B", "C", "D" }, items);
            Assert.Equal(new[] { "A+B", "C", "D" }, Frames(grid).Select(frame => ((Label)frame.Content).Text));
        }

        [Fact]
        public void DropOnTheDeleteFrameRemovesTheItem()
        {
            var grid = Show();
            // The delete frame is found by its label text, and C is dragged straight down by the
            // vertical gap between the two frames.
            var delete = grid.Descendants().OfType<Frame>().Single(frame => (frame.Content as Label)?.Text == "Delete Item");
            var c = Frame(grid, "C");
            Drag(c, 0, delete.Y - c.Y);
            Assert.Equal(new[] { "A", "B", "D" }, items);
            Assert.Equal(new[] { "A", "B", "D" }, Frames(grid).Select(frame => ((Label)frame.Content).Text));
            // After the drop, C is gone from the collection and the view, and the delete frame is
            // hidden again.
            Assert.False(delete.IsVisible);
        }
    }
}

/*
 * Shows each entry of a bound IList as a fixed-size bordered Frame in a grid inside a scroll view,
 * and lets the user drag frames to reorder, group or delete entries. PopulateCollection rebuilds
 * every frame, and RefreshList appends frames for entries not yet shown; change notifications from
 * the bound list call one or the other. A pan on a frame runs PanGestureRecognizer_PanUpdated.
 * While the pan runs, it calls ChildHasMoved to pick the frame under the dragged one and preview
 * the drop by shifting neighbours. When the pan ends, it groups through GroupAction, deletes over
 * the red strip, or commits a reorder through MoveItemsToNewLocations. A one-second timer asks
 * CanGroupQuery whether the hovered pair may group, and the handlers look up entries by matching
 * positions in ViewList and ItemsList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using MobileControls.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DragAndDropCollectionView : ContentView
    {
        /// <summary>
        /// Command run by each frame's tap recognizer, with the BindingContext of the tapped
        /// frame's content as parameter. When the command is null, a tap does nothing.
        /// </summary>
        public static BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(DragAndDropCollectionView), null, BindingMode.TwoWay, null, null, null, null, null);
        public ICommand ItemTappedCommand
        {
            get { return (ICommand)GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }

        /// <summary>
        /// Frames, built in ItemsList order. Every handler finds a frame's entry with
        /// ViewList.IndexOf and then indexes ItemsList, so it relies on index i here showing
        /// ItemsList[i]. That is why reorders swap both lists at the same indices and deletions
        /// remove from both.
        /// </summary>
        private List<View> ViewList = new List<View>();
        /// <summary>
        /// Bound source list. Changing it runs ItemsListChanged, which moves the change
        /// subscription from the old list to the new one and rebuilds the frames.
        /// </summary>
        public static BindableProperty ItemsListProperty = BindableProperty.Create(nameof(ItemsList), typeof(IList), typeof(DragAndDropCollectionView), null, BindingMode.TwoWay, null, ItemsListChanged, null, null, null);
        
        /// <summary>
        /// This needs to respond to the collection_changed and property_changed events so the UI is always kept in an appropriate state without relying on external code
        /// </summary>
        static void ItemsListChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The old list is detached first, so a list that has been replaced no longer triggers
            // rebuilds. Unsubscribe and subscribe test the interfaces in the same order: a list
            // that implements INotifyCollectionChanged is only hooked through that event, and
            // IBindingList is used only when it is absent.
            var control = (DragAndDropCollectionView)bindable;

            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= control.DragAndDropCollectionView_CollectionChanged;
            else if (oldValue is System.ComponentModel.IBindingList oldBindingList)
                oldBindingList.ListChanged -= control.ItemsList_ListChanged;

            // A null new list keeps the existing frames on screen. Only a non-null list causes a
            // rebuild.
            if (newValue != null)
            {
                if (newValue is INotifyCollectionChanged notifyCollection)
                {
                    notifyCollection.CollectionChanged += control.DragAndDropCollectionView_CollectionChanged;
                }
                else if (newValue is System.ComponentModel.IBindingList bindingList)
                {
                    bindingList.ListChanged += control.ItemsList_ListChanged;
                }

                // Full rebuild, so the frames match the new list from index 0.
                control.PopulateCollection();
            }
        }

        /// <summary>
        /// Removals and resets rebuild everything, because frames after a removed entry would
        /// otherwise keep their old cells. Other actions go to RefreshList, which only appends
        /// frames for entries no frame shows. While a drag is active (DraggedView set), every
        /// action takes the RefreshList path. The removal and the entry writes that the drag itself
        /// makes on ItemsList therefore do not tear down the frames during the gesture; the drop
        /// code closes the gaps itself.
        /// </summary>
        private void DragAndDropCollectionView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (DraggedView == null && (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset))
                PopulateCollection();
            else
                RefreshList();
        }
        /// <summary>
        /// Same rule as the collection-change handler, with ItemDeleted and Reset as the rebuild
        /// triggers for an IBindingList.
        /// </summary>
        private void ItemsList_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (DraggedView == null && (e.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted || e.ListChangedType == System.ComponentModel.ListChangedType.Reset))
                PopulateCollection();
            else
                RefreshList();
        }


        /// <summary>
        /// Requested size of each frame, 150 by 150 by default. It also sets the grid pitch in the
        /// position constraints and the column count computed in PopulateCollection.
        /// </summary>
        public static BindableProperty ViewSizeProperty = BindableProperty.Create(nameof(ViewSize), typeof(Size), typeof(DragAndDropCollectionView), new Size(150, 150), BindingMode.TwoWay, null, null, null, null, null);
        public Size ViewSize
        {
            get { return (Size)GetValue(ViewSizeProperty); }
            set { SetValue(ViewSizeProperty, value); }
        }

        /// <summary>
        /// Default 2, but PopulateCollection overwrites it from the screen width on every rebuild,
        /// so a bound value lasts only until the next rebuild or display change.
        /// </summary>
        public static BindableProperty ColumnNumberProperty = BindableProperty.Create(nameof(ColumnNumber), typeof(int), typeof(DragAndDropCollectionView), 2, BindingMode.TwoWay, null, null, null, null, null);
        public int ColumnNumber
        {
            get { return (int)GetValue(ColumnNumberProperty); }
            set { SetValue(ColumnNumberProperty, value); }
        }

        /// <summary>
        /// Template created once per entry as the frame content, with the entry as its
        /// BindingContext. With no template, frames get no content.
        /// </summary>
        public static BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached(nameof(ItemTemplate), typeof(DataTemplate), typeof(DragAndDropCollectionView), null, BindingMode.TwoWay, null, null, null, null, null);
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Asked by the hover timer whether the dragged entry and the entry under it may be
        /// grouped. A true result paints both frames blue, and at the end of the gesture that blue
        /// pair is the condition for calling GroupAction.
        /// </summary>
        public static BindableProperty CanGroupQueryProperty = BindableProperty.Create(nameof(CanGroupQuery), typeof(Func<DragAndDropIntersectedItems, Task<bool>>), typeof(DragAndDropCollectionView), null, BindingMode.TwoWay, null, null, null, null, null);
        public Func<DragAndDropIntersectedItems, Task<bool>> CanGroupQuery
        {
            get { return (Func<DragAndDropIntersectedItems, Task<bool>>)GetValue(CanGroupQueryProperty); }
            set { SetValue(CanGroupQueryProperty, value); }
        }

        /// <summary>
        /// Called when a drag ends with both frames blue. It receives the pair and may replace
        /// IntersectedObject. On true, that object takes the target's slot and the dragged entry is
        /// removed; on false, both frames return to their cells.
        /// </summary>
        public static BindableProperty GroupActionProperty = BindableProperty.Create(nameof(GroupAction), typeof(Func<DragAndDropIntersectedItems, Task<bool>>), typeof(DragAndDropCollectionView), null, BindingMode.TwoWay, null, null, null, null, null);
        public Func<DragAndDropIntersectedItems, Task<bool>> GroupAction
        {
            get { return (Func<DragAndDropIntersectedItems, Task<bool>>)GetValue(GroupActionProperty); }
            set { SetValue(GroupActionProperty, value); }
        }
        /// <summary>
        /// The control writes into this list: it swaps entries by index on reorder and calls Remove
        /// on delete and on group.
        /// </summary>
        public IList ItemsList
        {
            get { return (IList)GetValue(ItemsListProperty); }
            set { SetValue(ItemsListProperty, value); }
        }

        /// <summary>
        /// Offset added to the pan's TotalY on non-Android platforms, so the frame stays under the
        /// finger after the control scrolls during a drag. ChildHasMoved builds it from the up and
        /// down shifts, and it returns to zero when the gesture ends.
        /// </summary>
        private double startY = 0;
        /// <summary>
        /// Y of the dragged frame at the first upward auto-scroll of this gesture. Zero means not
        /// yet recorded, which is why each assignment first checks for zero.
        /// </summary>
        private double originalYUp = 0;
        /// <summary>
        /// Y of the dragged frame at the first downward auto-scroll of this gesture, with zero
        /// meaning not yet recorded.
        /// </summary>
        private double originalYDown = 0;
        /// <summary>
        /// Set once an auto-scroll in that direction has happened in this gesture. Used to add the
        /// other direction's shift into startY when a drag reverses.
        /// </summary>
        private bool wasGoingDown = false;
        private bool wasGoingUp = false;
        /// <summary>
        /// Translated Y after the latest downward or upward shift. Combined with originalYDown or
        /// originalYUp to carry the earlier direction's displacement into startY.
        /// </summary>
        private double lastDownTranslationY = 0;
        private double lastUpTranslationY = 0;

        /// <summary>
        /// Red-bordered strip labelled for deletion. It is created on the first layout pass and
        /// stays hidden except during a gesture. Releasing a frame while it overlaps the strip
        /// removes the frame's entry.
        /// </summary>
        private Frame DeleteFrame;
        /// <summary>
        /// Repeating one-second timer that is started during a drag and stopped when the gesture
        /// ends. Its Elapsed event is raised on a thread-pool thread, so the handler makes border
        /// changes through Device.BeginInvokeOnMainThread.
        /// </summary>
        private System.Timers.Timer HoverTimer;
        /// <summary>
        /// Frame chosen as the drop target under the dragged frame, or null when there is none.
        /// </summary>
        private View IntersectedChild;
        /// <summary>
        /// Contiguous run of ViewList from the dragged frame to the target, inclusive, in either
        /// direction. Its other members are shifted one cell for the preview. If the drop is
        /// accepted, the run is rotated by pairwise swaps.
        /// </summary>
        private List<View> DraggedList = new List<View>();
        /// <summary>
        /// Frames already shifted in this gesture. A single-target shift is skipped for a frame
        /// listed here, and frames that leave the run are removed from it again.
        /// </summary>
        private List<View> Moved = new List<View>();
        /// <summary>
        /// Frame being dragged. While it is set, pans on other frames are ignored and list changes
        /// take the append-only path.
        /// </summary>
        private View DraggedView;
        private DevicePlatform Platform;
        /// <summary>
        /// Main display width in layout units, pixels divided by density; for example 1080 pixels
        /// at density 3 gives 360. It feeds the column count.
        /// </summary>
        private double AdjustedScreenWidth;

        /// <summary>
        /// Sets the screen width and wires three events: display changes recompute the columns, the
        /// timer ticks check for grouping, and scroll-view layout re-anchors the strip.
        /// </summary>
        public DragAndDropCollectionView()
        {
            InitializeComponent();

            // Pixel width over density gives layout units, for example 1170 / 3 = 390.
            var width = DeviceDisplay.MainDisplayInfo.Width;
            var density = DeviceDisplay.MainDisplayInfo.Density;
            AdjustedScreenWidth = width / density;
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;

            // Ticks every 1000 ms while running (AutoReset is on by default), so the grouping
            // check repeats about once a second during a drag.
            HoverTimer = new System.Timers.Timer(1000);
            HoverTimer.Elapsed += HoverTimer_Elapsed;
            // The strip's position depends on the scroll view's real size, which exists only after
            // layout.
            rootScroll.LayoutChanged += RootScroll_LayoutChanged;
        }

        /// <summary>
        /// Pins DeleteFrame 60 units (its own height) above the bottom of whichever is shorter: the
        /// viewport when the content is taller than the scroll view, otherwise the content.
        /// Example: viewport at Y 0 and 600 high with content 900 high gives Y 540; content 400
        /// high gives Y 340.
        /// </summary>
        private void RootScroll_LayoutChanged(object sender, EventArgs e)
        {
            //If we set the DeleteFrame before layouting is performed it might use values from last layouting and position will be off
            if (DeleteFrame != null)
            {
                Constraint constraint;
                if (collectionRoot.Height > rootScroll.Height)
                {
                    constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                }
                else
                {
                    constraint = Constraint.Constant(collectionRoot.Height - 60);
                }
                RelativeLayout.SetYConstraint(DeleteFrame, constraint);
            }
        }

        /// <summary>
        /// Recomputes the layout width after a display change such as a rotation, and rebuilds so
        /// ColumnNumber and every cell match the new width.
        /// </summary>
        private void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            var width = e.DisplayInfo.Width;
            var density = e.DisplayInfo.Density;
            AdjustedScreenWidth = width / density;

            // No rebuild without a list, because PopulateCollection reads ItemsList.Count.
            if (ItemsList != null)
                PopulateCollection();
        }

        /// <summary>
        /// Runs on each timer tick. It acts only while a drag has a target, and only if the dragged
        /// frame overlaps the target by at least half of its own area. In that case it asks
        /// CanGroupQuery and paints both frames blue on true; with less overlap, both go back to
        /// black. Every other frame is reset to black, so at most the current pair stays
        /// highlighted. Exceptions are caught and written to the console.
        /// </summary>
        private async void HoverTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (IntersectedChild != null && DraggedView != null)
            {
                try
                {
                    // Both rectangles include translation, so they describe where the frames are
                    // drawn rather than their home cells.
                    var translatedDraggedView = GetTranslatedRect(DraggedView);
                    var translatedIntersectedView = GetTranslatedRect(IntersectedChild);

                    // The overlap area is compared with half the dragged frame's area. Example:
                    // 150 by 150 frame overlapping 150 by 100 gives 15000 ≥ 11250, so grouping is
                    // considered.
                    var intersectionArea = translatedDraggedView.Intersect(translatedIntersectedView);

                    if (translatedDraggedView.IntersectsWith(translatedIntersectedView) && intersectionArea.Width * intersectionArea.Height >= 0.50 * (translatedDraggedView.Width * translatedDraggedView.Height))
                    {
                        Console.WriteLine(CanGroupQuery);
                        if (CanGroupQuery != null)
                        {
                            // The positions of the two frames in ViewList give the positions of
                            // their entries in ItemsList.
                            int frameIndex = ViewList.IndexOf(DraggedView);
                            var frameObj = ItemsList[frameIndex];
                            int intersectedIndex = ViewList.IndexOf(IntersectedChild);
                            var intersectedObj = ItemsList[intersectedIndex];

                            // Awaited on the timer thread, so the drag may end before the result
                            // arrives. The painting callback therefore re-checks both fields for
                            // null on the UI thread.
                            var result = await CanGroupQuery(new DragAndDropIntersectedItems
                            {
                                DraggedObject = frameObj,
                                IntersectedObject = intersectedObj,
                            });
                            if (result)
                            {
                                Device.BeginInvokeOnMainThread(() => {
                                    if (IntersectedChild != null) ((Frame)IntersectedChild).BorderColor = Color.Blue;
                                    if (DraggedView != null) ((Frame)DraggedView).BorderColor = Color.Blue;
                                });
                            }
                        }
                    }
                    else
                    {
                        // Overlap under half clears a blue highlight left from an earlier tick on
                        // this pair.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (IntersectedChild != null) ((Frame)IntersectedChild).BorderColor = Color.Black;
                            if (DraggedView != null) ((Frame)DraggedView).BorderColor = Color.Black;
                        });
                    }

                    // Resets frames outside the current pair, for example a previous target that
                    // kept blue after the dragged frame moved on to another one.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (var view in from child in ViewList where child != DraggedView && child != IntersectedChild select child)
                        {
                            ((Frame)view).BorderColor = Color.Black;
                        }
                    });
                }
                catch(Exception exception)
                {
                    Console.WriteLine("Exception:" + exception.Message) ;
                }
            }
        }

        /// <summary>
        /// Full rebuild. It clears the layout (which also removes DeleteFrame) and ViewList,
        /// recomputes ColumnNumber, then creates one frame per entry with position constraints, a
        /// pan recognizer and a tap recognizer. Finally it sets the content height from the row
        /// count and adds the strip again.
        /// </summary>
        public void PopulateCollection()
        {
            int columnIndex = 0;
            int rowIndex = 0;
            collectionRoot.Children.Clear();
            ViewList.Clear();
            // Columns are the screen width over the frame width plus 10, truncated. Example: 390 /
            // 160 = 2.44, so 2 columns.
            ColumnNumber = (int) (AdjustedScreenWidth / (ViewSize.Width+10));
            // Cells fill row by row; columnIndex and rowIndex always point at the next free cell.
            for (int i = 0; i < ItemsList.Count; i++)
            {
                Frame thisFrame = new Frame()
                {
                    WidthRequest = ViewSize.Width,
                    HeightRequest = ViewSize.Height,
                    CornerRadius = 10,
                    Padding = 10,
                    BorderColor = Color.Black,
                    Margin = 10,
                };

                // The template content gets this entry as its BindingContext. RefreshList and the
                // tap handler later match frames to entries through that value.
                if (ItemTemplate != null)
                {
                    var obj = ItemsList[i];
                    var view = (View)ItemTemplate.CreateContent();
                    view.BindingContext = obj;
                    thisFrame.Content = view;
                }

                //set X dimension of new frame
                if (columnIndex == 0)
                {
                    // First column sits at the parent's X. The first frame overall sits at the
                    // parent's Y, and later rows start ViewSize.Height times the row number lower.
                    var xconstraint = Constraint.RelativeToParent(parent => parent.X);
                    Constraint yConstraint;
                    if (ViewList.Count == 0)
                        yConstraint = Constraint.RelativeToParent(parent => parent.Y);
                    else
                    {
                        // A local copy makes the lambda capture this row's value rather than the
                        // variable rowIndex, which keeps changing after this iteration.
                        int thisRow = rowIndex;
                        yConstraint = Constraint.RelativeToParent(parent => parent.Y + ViewSize.Height * thisRow);
                    }

                    // Moves to the next cell, wrapping to a new row after ColumnNumber cells. With
                    // 2 columns the cells go (0,0), (1,0), (0,1), (1,1).
                    columnIndex++;
                    if (columnIndex == ColumnNumber)
                    {
                        columnIndex = 0;
                        rowIndex++;
                    }
                    collectionRoot.Children.Add(thisFrame,
                        xconstraint,
                        yConstraint,
                        Constraint.Constant(thisFrame.WidthRequest), Constraint.Constant(thisFrame.HeightRequest));
                }
                else
                {
                    // Local copies again fix the captured row and column. X is the column times
                    // ViewSize.Width; for example column 1 at width 150 gives parent.X + 150.
                    int currentY = rowIndex;
                    int currentX = columnIndex;

                    // The constraints are lambdas, so they are re-evaluated against the parent on
                    // each layout while the captured indices stay fixed.
                    var xconstraint = Constraint.RelativeToParent(parent => parent.X + (currentX * ViewSize.Width) );
                    var yConstraint = Constraint.RelativeToParent(parent => parent.Y + ViewSize.Height * currentY);

                    collectionRoot.Children.Add(thisFrame,
                        xconstraint, yConstraint,
                        Constraint.Constant(thisFrame.WidthRequest), Constraint.Constant(thisFrame.HeightRequest));
                    columnIndex++;
                    if (columnIndex == ColumnNumber)
                    {
                        columnIndex = 0;
                        rowIndex++;
                    }
                }

                // Each frame gets its own pan recognizer but shares one handler, which identifies
                // the frame from the sender.
                var thePanRecognizer = new PanGestureRecognizer();
                thePanRecognizer.PanUpdated += PanGestureRecognizer_PanUpdated;
                thisFrame.GestureRecognizers.Add(thePanRecognizer);

                var theTapRecognizer = new TapGestureRecognizer();
                // The tap passes the frame content's BindingContext, the entry the template was
                // bound to, to ItemTappedCommand.
                theTapRecognizer.Tapped += (s, e) =>
                {
                    if (ItemTappedCommand != null)
                    {
                        ItemTappedCommand.Execute(((Frame)s).Content.BindingContext);
                    }
                };
                thisFrame.GestureRecognizers.Add(theTapRecognizer);


                // Adding in loop order makes ViewList index i match ItemsList[i].
                ViewList.Add(thisFrame);
            }

            // Only the number of chunks is used, and it equals the row count.
            var rows = ChunkBy(ViewList, ColumnNumber);

            // Height is 10 units more than a frame per row, plus padding, plus 80. Example: 5
            // frames in 2 columns at height 150 with no padding gives 3 × 160 + 80 = 560.
            collectionRoot.HeightRequest = (ViewSize.Height+10) * rows.Count +
                collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;
            // Children.Clear removed the strip, so it is added back at full width and 60 high,
            // anchored by the same bottom rule as the layout handler.
            if (DeleteFrame != null)
            {
                Constraint constraint;
                if (collectionRoot.Height > rootScroll.Height)
                {
                    constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                }
                else
                {
                    constraint = Constraint.Constant(collectionRoot.Height - 60);
                }
                collectionRoot.Children.Add(DeleteFrame,
                    Constraint.Constant(0),
                    constraint,
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.Constant(60));
            }

        }

        /// <summary>
        /// Creates DeleteFrame on the first layout pass, hidden, and adds it to the layout. Later
        /// passes find it set and add nothing. Repositioning happens in the layout, list and drop
        /// handlers.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);
            if (DeleteFrame == null)
            {
                // The strip starts hidden; the pan handler shows it when a gesture starts and
                // every completion path hides it again.
                DeleteFrame = new Frame()
                {
                    BorderColor = Color.Red,
                    Padding = 10,
                    Margin = 0,
                    Content = new Label()
                {
                        Text = "Delete Item",
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = 16,
                        VerticalTextAlignment = TextAlignment.Center
                    },
                    CornerRadius = 0,
                    IsVisible = false
                };

                // Full-width strip 60 high at X 0. When the content is not taller than the
                // viewport, its requested height sets the Y.
                var xconstraint = Constraint.Constant(0);

                Constraint constraint;
                if(collectionRoot.Height > rootScroll.Height)
                {
                    constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                }
                else
                {
                    constraint = Constraint.Constant(collectionRoot.HeightRequest - 60);
                }
                collectionRoot.Children.Add(DeleteFrame, xconstraint, constraint,
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.Constant(60));
            }
        }

        /// <summary>
        /// Runs on every Running pan update. It records the dragged frame and auto-scrolls when the
        /// frame leaves the visible area. It then either handles the delete strip, which returns
        /// early so no neighbours shift, or picks the frame overlapped most and shifts frames to
        /// preview the drop. Finally it starts the hover timer when there is a target.
        /// </summary>
        private void ChildHasMoved(View child)
        {
            DraggedView = child;
            List<View> intersectingChildren = new List<View>();
            // Drawn position: layout position plus current translation.
            var translatedChildRect = GetTranslatedRect(child);

            // Visible area in content coordinates is the viewport height from the current scroll
            // offset. Example: rootScroll.Y 0, ScrollY 300 and height 600 cover content Y 300 to
            // 900.
            var visibleZone = new Rect(rootScroll.Bounds.X, rootScroll.Y + rootScroll.ScrollY, rootScroll.Width, rootScroll.Height);

            //fixes moving child fations out of the not visible part of the collectionview
            if (!visibleZone.Contains(translatedChildRect))
            {
                // The frame's top has moved above the scrolled-off edge while still below the
                // content top, so scroll upward.
                if (translatedChildRect.Top > 0 && translatedChildRect.Top < rootScroll.ScrollY)
                {
                    wasGoingUp = true;


                    // Scrolling and animating run on the UI thread. This method itself returns
                    // without waiting for them.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // On Android the scroll view just scrolls so the frame's Y is at the top,
                        // and startY is not changed.
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                        {
                            await rootScroll.ScrollToAsync(0, translatedChildRect.Y, false);
                        }
                        else
                        {
                            ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated -= PanGestureRecognizer_PanUpdated;

                            // Elsewhere, the pan handler is detached while the scroll and the 250
                            // ms frame move run, so updates in between are not handled, and
                            // reattached afterwards. If the scroll can go up by a full frame
                            // height, both the scroll and the frame move up by that height.
                            if (rootScroll.ScrollY - translatedChildRect.Height >= 0)
                            {
                                // Recorded only once per gesture, at the first upward shift.
                                if (originalYUp == 0) originalYUp = translatedChildRect.Y;

                                // Not awaited, so the scroll runs alongside the frame's
                                // translation.
                                rootScroll.ScrollToAsync(0, rootScroll.ScrollY - translatedChildRect.Height, true);
                                await child.TranslateTo(child.TranslationX, child.TranslationY - translatedChildRect.Height, 250);
                                
                                // The rectangle is read after the move, so startY reflects where
                                // the frame ended up.
                                var newTranslatedRect = GetTranslatedRect(child);

                                // startY becomes the net upward shift since the first one, plus
                                // the downward shift if the drag went down before. Example:
                                // originalYUp 500 and new Y 350 give startY −150.
                                if (!wasGoingDown)
                                    startY = (newTranslatedRect.Y - originalYUp);
                                else
                                {
                                    startY = (lastDownTranslationY - originalYDown) + (newTranslatedRect.Y - originalYUp);

                                }

                                // Saved so a later downward shift can include this upward
                                // displacement.
                                lastUpTranslationY = newTranslatedRect.Y;

                                ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated += PanGestureRecognizer_PanUpdated;
                            }
                            else
                            {
                                // Less than a frame height of scroll left: scroll to the top and
                                // move the frame up by its distance from the scroll view's top.
                                if (originalYUp == 0) originalYUp = translatedChildRect.Y;

                                //Scroll to the very top where we are and we are at the top already
                                ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated -= PanGestureRecognizer_PanUpdated;
                                rootScroll.ScrollToAsync(0, 0, true);
                                // The frame's translation drops by its Y minus the scroll view's
                                // Y. Example: rect Y 120 with Bounds.Y 0 moves it up 120.
                                await child.TranslateTo(child.TranslationX, child.TranslationY - (translatedChildRect.Y - rootScroll.Bounds.Y), 250);
                                var newTranslatedRect = GetTranslatedRect(child);

                                if (!wasGoingDown)
                                    startY = (newTranslatedRect.Y - originalYUp);
                                else
                                {
                                    startY = (lastDownTranslationY - originalYDown) + (newTranslatedRect.Y - originalYUp);
                                }

                                lastUpTranslationY = newTranslatedRect.Y;
                                ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated += PanGestureRecognizer_PanUpdated;

                            }
                        }
                    });
                }
                else
                {
                    // Downward case: the frame's bottom is past the scroll view's bottom minus 60
                    // (the strip's band) but still above the content's bottom minus 60.
                    if (translatedChildRect.Top > 0 && translatedChildRect.Bottom <
                        collectionRoot.Bounds.Bottom - 60 &&
                        translatedChildRect.Bottom > rootScroll.Bounds.Bottom - 60)
                    {
                        // Lets a later upward shift include this downward displacement.
                        wasGoingDown = true;

                        // Task.Run only posts the work; the body itself runs on the main thread.
                        Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                ((Frame)child).BorderColor = Color.Black;
                                // The frame is painted black, and the strip fades out and is
                                // hidden for the scroll, then shown and faded back in at the end
                                // of this block.
                                if (DeleteFrame != null)
                                {
                                    await DeleteFrame.FadeTo(0);
                                    DeleteFrame.IsVisible = false;
                                }

                                // Android only scrolls, as in the upward case. Elsewhere the pan
                                // is detached, and the scroll and the frame move down one frame
                                // height.
                                if (DeviceInfo.Platform == DevicePlatform.Android)
                                    await rootScroll.ScrollToAsync(0, translatedChildRect.Y, true);
                                else
                                {
                                    // Recorded only once per gesture, at the first downward shift.
                                    if (originalYDown == 0) originalYDown = translatedChildRect.Y;
                                    ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated -=
                                        PanGestureRecognizer_PanUpdated;
                                    // Not awaited, so the scroll runs alongside the frame's
                                    // translation.
                                    rootScroll.ScrollToAsync(0, rootScroll.ScrollY + translatedChildRect.Height, true);
                                    await child.TranslateTo(child.TranslationX, child.TranslationY + translatedChildRect.Height, 250);
                                    var newTranslatedRect =
                                        GetTranslatedRect(child);

                                    // Mirrors the upward formula, adding the earlier upward shift
                                    // when the drag went up before.
                                    if (!wasGoingUp)
                                        startY = (newTranslatedRect.Y - originalYDown);
                                    else
                                    {
                                        startY = (lastUpTranslationY - originalYUp) + (newTranslatedRect.Y - originalYDown);
                                    }

                                    // Saved so a later upward shift can include this downward
                                    // displacement.
                                    lastDownTranslationY = newTranslatedRect.Y;
                                    ((PanGestureRecognizer)child.GestureRecognizers.First()).PanUpdated += PanGestureRecognizer_PanUpdated;
                                }
                                // The strip comes back after the shift; the frame just moved next
                                // to it.
                                if (DeleteFrame != null)
                                {
                                    DeleteFrame.IsVisible = true;
                                    await DeleteFrame.FadeTo(1);
                                }
                            });
                        });
                    }
                    else
                    {
                        // Outside the visible area but in neither band: Android scrolls to the
                        // frame, and other platforms only record originalYDown if it is unset.
                        Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (DeviceInfo.Platform == DevicePlatform.Android)
                                    await rootScroll.ScrollToAsync(0, translatedChildRect.Y, true);
                                else
                                {
                                    if (originalYDown == 0) originalYDown = translatedChildRect.Y;
                                }
                            });
                        });

                    }
                }
            }

            //if delete frame intersects, return all elements to their standard position and make the dragged item red and return
            if (translatedChildRect.IntersectsWith(GetTranslatedRect(DeleteFrame)))
            {
                // If a preview was active, every other frame drops in z-order and returns to its
                // cell, and DraggedList and Moved are emptied. A drop here then deletes the entry
                // from its original slot with no pending reorder.
                if (IntersectedChild != null)
                {
                    foreach (var view in from view in ViewList where view != child select view)
                    {
                        // Lowering makes the dragged frame stay drawn above the frames that
                        // return.
                        collectionRoot.LowerChild(view);

                        view.TranslateTo(0, 0, 250);
                    }

                    //delete frame has to be on top
                    collectionRoot.RaiseChild(DeleteFrame);
                    // Emptying the run makes the reorder branch at the end of the gesture skip,
                    // because it needs a non-empty DraggedList.
                    DraggedList.Clear();
                    Moved.Clear();
                    ((Frame)IntersectedChild).BorderColor = Color.Black;
                    IntersectedChild.TranslateTo(0, 0, 250);
                    IntersectedChild = null;
                }
                // Red marks the frame as over the strip. Whether to delete is decided again by
                // intersection when the gesture ends.
                var frame = (Frame)child;
                frame.BorderColor = Color.Red;
                return;
            }
            else
            {
                // Leaving the strip turns a red border back to black.
                if (!translatedChildRect.IntersectsWith(GetTranslatedRect(DeleteFrame)) && ((Frame)child).BorderColor == Color.Red)
                {
                    var frame = (Frame)child;
                    frame.BorderColor = Color.Black;
                }
                //if any collection item intersects with dragged item add to a list
                foreach (var view in from x in ViewList
                                     where x != child
                                     select x)
                {
                    // Candidates are tested against Bounds, which exclude translation, so a
                    // shifted neighbour is still found at its home cell.
                    if (translatedChildRect.IntersectsWith(view.Bounds)) intersectingChildren.Add(view);
                }
                // Without any overlap, the else branch at the end returns the previous target and
                // the other frames to their cells.
                if (intersectingChildren.Any())
                {
                    // A single overlap becomes the target directly.
                    if (intersectingChildren.Count == 1)
                    {
                        IntersectedChild = intersectingChildren.First();
                    }
                    else
                    {
                        // With several overlaps, each overlap rectangle is built from the side the
                        // dragged frame lies on, and the largest area wins. Example: dragged frame
                        // at X 100, width 150, over cells at X 0 and X 160, width 150: the
                        // overlaps are 50 and 90 wide, so the cell at 160 wins.
                        var orderedList = new Dictionary<View, Rect>();

                        foreach (var intersectedChild in intersectingChildren)
                        {
                            // The four branches pick the overlap's left and top from whichever
                            // rectangle starts later on each axis.
                            if (translatedChildRect.X < intersectedChild.Bounds.X)
                            {
                                if (translatedChildRect.Y < intersectedChild.Bounds.Y)
                                    orderedList.Add(intersectedChild,
                                        new Rect(intersectedChild.Bounds.X, intersectedChild.Bounds.Y,
                                            translatedChildRect.Right - intersectedChild.Bounds.X,
                                            translatedChildRect.Bottom - intersectedChild.Bounds.Y));
                                else
                                    orderedList.Add(intersectedChild,
                                        new Rect(intersectedChild.Bounds.X, translatedChildRect.Y,
                                            translatedChildRect.Right - intersectedChild.Bounds.X,
                                            intersectedChild.Bounds.Bottom - translatedChildRect.Y));
                            }
                            else
                            {
                                if (translatedChildRect.Y < intersectedChild.Bounds.Y)
                                    orderedList.Add(intersectedChild,
                                        new Rect(translatedChildRect.X, intersectedChild.Bounds.Y,
                                            intersectedChild.Bounds.Right - translatedChildRect.X,
                                            translatedChildRect.Bottom - intersectedChild.Bounds.Y));
                                else
                                    orderedList.Add(intersectedChild,
                                        new Rect(translatedChildRect.X, translatedChildRect.Y,
                                            intersectedChild.Bounds.Right - translatedChildRect.X,
                                            intersectedChild.Bounds.Bottom - translatedChildRect.Y));
                            }
                        }

                        // Largest overlap area among the candidates.
                        var largerArea = orderedList.Max(x => x.Value.Width * x.Value.Height);

                        // With equal areas, the first matching entry in the dictionary's
                        // enumeration is taken.
                        IntersectedChild = (from x in orderedList
                                            where x.Value.Width * x.Value.Height == largerArea
                                            select x).First().Key;

                        // Draw order bottom to top: target, dragged frame, strip, so the strip
                        // stays above the frame being dragged.
                        collectionRoot.RaiseChild(IntersectedChild);
                        collectionRoot.RaiseChild(child);
                        collectionRoot.RaiseChild(DeleteFrame);
                    }

                    // Overlap with the target's home cell. Under half of the dragged frame's area,
                    // only the target moves; at half or more, the whole run between them is
                    // shifted.
                    var areaRect = translatedChildRect.Intersect(IntersectedChild.Bounds);
                    var intersectionArea = areaRect.Width * areaRect.Height;

                    // Same row (equal layout Y). Under half, the target is translated once unless
                    // it is already in Moved, by an amount from the dragged frame's translated
                    // width and X. At half or more, the run is shifted.
                    if (IntersectedChild.Y == child.Y)
                    {
                        //moving from the same row
                        if (intersectionArea < child.Bounds.Width * child.Bounds.Height * .5)
                        {
                            //move only the intersecting child
                            if (!Moved.Contains(IntersectedChild))

                                if (IntersectedChild.X > child.X)
                                {
                                    // Target to the right: X translation is the target's X minus
                                    // the dragged frame's translated right edge; Y stays 0.
                                    var newTranslatedX = IntersectedChild.X - (translatedChildRect.Width + translatedChildRect.X);
                                    var newTranslatedY = 0.0;
                                    IntersectedChild.TranslateTo(newTranslatedX, newTranslatedY, 250);
                                }
                                else
                                {
                                    // Target to the left: X translation adds the dragged frame's
                                    // width minus its translated X to the target's X.
                                    var newTranslatedX = IntersectedChild.X + (translatedChildRect.Width - translatedChildRect.X);
                                    var newTranslatedY = 0.0;
                                    IntersectedChild.TranslateTo(newTranslatedX, newTranslatedY, 250);
                                }
                        }
                        //moving more than 1 intersecting view
                        else
                        {
                            // Target after the dragged frame: the run goes from the dragged frame
                            // to the target in ViewList order. Frames outside it return and leave
                            // Moved, and each later frame slides into its predecessor's cell.
                            // Example: dragged index 2 and target 5 give GetRange(2, 4), covering
                            // 2..5.
                            if (IntersectedChild.X > child.X)
                            {
                                // Count is the index distance plus one, so both ends are included.
                                var newDraggedList =
                                    ViewList.GetRange(ViewList.IndexOf(child),
                                        (ViewList.IndexOf(IntersectedChild) - ViewList.IndexOf(child)) + 1);
                                // Lazy query over ViewList; it is evaluated when enumerated in the
                                // loop below.
                                var rest = from x in ViewList
                                           where !newDraggedList.Contains(x)
                                           select x;

                                foreach (var view in rest)
                                {
                                    view.TranslateTo(0, 0, 250);
                                    Moved.Remove(view);
                                }

                                // The new run replaces the old one, so a run that shrank no longer
                                // holds frames that were just sent back.
                                DraggedList = newDraggedList;

                                // Called without awaiting, so the shifts animate together.
                                // completeMove false leaves constraints and lists unchanged,
                                // making this only a preview.
                                foreach (var view in DraggedList)
                                {
                                    if (view != child)
                                    {
                                        MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) - 1], false, true, view == DraggedList.Last(), false);
                                        if (!Moved.Contains(view)) Moved.Add(view);
                                    }
                                }
                            }
                            else
                            {
                                // Target before the dragged frame: the run goes from the target to
                                // the dragged frame, and each frame slides into its successor's
                                // cell.
                                var newDraggedList =
                                    ViewList.GetRange(ViewList.IndexOf(IntersectedChild),
                                        (ViewList.IndexOf(child) - ViewList.IndexOf(IntersectedChild)) + 1);
                                var rest = from x in ViewList
                                           where !newDraggedList.Contains(x)
                                           select x;

                                foreach (var view in rest)
                                {
                                    view.TranslateTo(0, 0, 250);
                                    Moved.Remove(view);
                                }

                                DraggedList = newDraggedList;


                                foreach (var view in DraggedList)
                                {
                                    if (view != child)
                                    {
                                        MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) + 1], false, true, view == DraggedList.Last(), false);
                                        if (!Moved.Contains(view)) Moved.Add(view);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {

                        // Same column (equal layout X): vertical version of the same single-target
                        // and run logic.
                        if (IntersectedChild.X == child.X)
                        {
                            //moving from the same column
                            if (intersectionArea < child.Bounds.Width * child.Bounds.Height * .5)
                            {
                                //move only the intersecting child
                                if (!Moved.Contains(IntersectedChild))

                                    if (IntersectedChild.Y > child.Y)
                                    {
                                        // Vertical offset comes from the dragged frame's
                                        // translated height and Y. When a run already exists
                                        // (DraggedList has more than one frame), an X offset is
                                        // also chosen from where the dragged frame lies against
                                        // the target's translated rectangle.
                                        var translatedRect = GetTranslatedRect(IntersectedChild);
                                        double newTranslatedX = 0;
                                        double newTranslatedY = IntersectedChild.Y - (translatedChildRect.Height + translatedChildRect.Y);

                                        if (DraggedList.Count > 1)
                                        {
                                            if (translatedChildRect.Left < translatedRect.Right &&
                                                translatedRect.Left < translatedChildRect.Left)
                                            {
                                                newTranslatedX = IntersectedChild.X +
                                                                 (translatedChildRect.Width -
                                                                  translatedChildRect.X);
                                            } else if (translatedRect.Left <= IntersectedChild.X)
                                            {
                                                if (translatedChildRect.Right > translatedChildRect.Left &&
                                                    translatedRect.Left > translatedChildRect.Left)
                                                {
                                                    newTranslatedX = IntersectedChild.X -
                                                                     (translatedChildRect.Width +
                                                                      translatedChildRect.X);
                                                    newTranslatedY = 0;
                                                }
                                            }
                                            else
                                            {
                                                newTranslatedX = IntersectedChild.X +
                                                                 (translatedChildRect.Width -
                                                                  translatedChildRect.X);
                                            }
                                        }

                                        IntersectedChild.TranslateTo(newTranslatedX, newTranslatedY, 250);
                                    }
                                    else
                                    {
                                        var translatedRect = GetTranslatedRect(IntersectedChild);
                                        double newTranslatedX = 0;
                                        // Target above: the Y translation adds the dragged frame's
                                        // height minus its translated Y to the target's Y.
                                        double newTranslatedY = IntersectedChild.Y + (translatedChildRect.Height - translatedChildRect.Y);

                                        if (DraggedList.Count > 1)
                                        {
                                            if (translatedChildRect.Right > translatedRect.Left &&
                                                translatedChildRect.Left < translatedRect.Left)
                                            {
                                                newTranslatedX = IntersectedChild.X -
                                                                 (translatedChildRect.Width + translatedChildRect.X);
                                            } else if (translatedRect.Left >= IntersectedChild.X)
                                            {
                                                if (translatedChildRect.Left < translatedRect.Right && translatedRect.Left < translatedChildRect.Left)
                                                {
                                                    newTranslatedX = IntersectedChild.X +
                                                                     (translatedChildRect.Width -
                                                                      translatedChildRect.X);
                                                    newTranslatedY = 0;
                                                }
                                            }
                                            else
                                            {
                                                newTranslatedX = IntersectedChild.X -
                                                                 (translatedChildRect.Width + translatedChildRect.X);
                                            }
                                        }

                                        IntersectedChild.TranslateTo(newTranslatedX, newTranslatedY, 250);
                                    }
                            }
                            else
                            {
                                // Half or more in a column uses the same run as for rows, taken in
                                // ViewList order across rows. Example with 2 columns: dragged
                                // index 1 over target index 3 gives run 1..3, so index 2 also
                                // shifts.
                                if (IntersectedChild.Y > child.Y)
                                {
                                    var newDraggedList =
                                        ViewList.GetRange(ViewList.IndexOf(child),
                                            (ViewList.IndexOf(IntersectedChild) - ViewList.IndexOf(child)) + 1);
                                    var rest = from x in ViewList
                                               where !newDraggedList.Contains(x)
                                               select x;

                                    foreach (var view in rest)
                                    {
                                        view.TranslateTo(0, 0, 250);
                                        Moved.Remove(view);
                                    }

                                    DraggedList = newDraggedList;


                                    foreach (var view in DraggedList)
                                    {
                                        if (view != child)
                                        {
                                            MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) - 1], false, true,
                                                view == DraggedList.Last(), false);
                                            if (!Moved.Contains(view)) Moved.Add(view);
                                        }
                                    }
                                }
                                else
                                {
                                    var newDraggedList =
                                        ViewList.GetRange(ViewList.IndexOf(IntersectedChild),
                                            (ViewList.IndexOf(child) - ViewList.IndexOf(IntersectedChild)) + 1);
                                    var rest = from x in ViewList
                                               where !newDraggedList.Contains(x)
                                               select x;

                                    foreach (var view in rest)
                                    {
                                        view.TranslateTo(0, 0, 250);
                                        Moved.Remove(view);
                                    }

                                    DraggedList = newDraggedList;


                                    foreach (var view in DraggedList)
                                    {
                                        if (view != child)
                                        {
                                            MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) + 1],
                                                false, true, view == DraggedList.Last(), false);
                                            if (!Moved.Contains(view)) Moved.Add(view);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Different row and column: the preview translation is computed per
                            // axis and then used either for a single shift or, at half or more,
                            // for the same run logic as above.
                            double intersectedChildNewTranslatedX = 0;
                            double intersectedChildNewTranslatedY = 0;
                            var translatedRect = GetTranslatedRect(IntersectedChild);

                            // X offset by side. When the target is to the right and a run exists,
                            // the formula switches while the dragged frame's left is before the
                            // target's translated right.
                            if (IntersectedChild.X > child.X)
                            {
                                intersectedChildNewTranslatedX = IntersectedChild.X -
                                                                 (translatedChildRect.Width + translatedChildRect.X);

                                if (DraggedList.Count > 1)
                                    if (translatedChildRect.Left < translatedRect.Right)
                                    {
                                        intersectedChildNewTranslatedX = IntersectedChild.X +
                                                                         (translatedChildRect.Width -
                                                                          translatedChildRect.X);
                                    }
                            }
                            else
                            {
                                intersectedChildNewTranslatedX = IntersectedChild.X +
                                                                 (translatedChildRect.Width -
                                                                  translatedChildRect.X);
                            }

                            // Y offset by side. When the target is above and a run exists, Y
                            // becomes 0 while the dragged frame's top is above the target's
                            // translated bottom.
                            if (IntersectedChild.Y > child.Y)
                            {
                                intersectedChildNewTranslatedY = IntersectedChild.Y -
                                                                 (translatedChildRect.Height + translatedChildRect.Y);
                            }
                            else
                            {
                                intersectedChildNewTranslatedY = IntersectedChild.Y +
                                                                 (translatedChildRect.Height -
                                                                  translatedChildRect.Y);

                                if (DraggedList.Count > 1)
                                    if (translatedChildRect.Top < translatedRect.Bottom)
                                    {
                                        intersectedChildNewTranslatedY = 0;
                                    }
                            }


                            // Same half-area test as in the row and column cases.
                            if (intersectionArea < child.Bounds.Width * child.Bounds.Height * .5)
                            {
                                //move only the intersecting child
                                if (!Moved.Contains(IntersectedChild))
                                    IntersectedChild.TranslateTo(intersectedChildNewTranslatedX,
                                        intersectedChildNewTranslatedY, 250);
                            }
                            else
                            {
                                // Run selection by ViewList order, as in the row and column cases.
                                if (IntersectedChild.Y > child.Y)
                                {
                                    var newDraggedList =
                                        ViewList.GetRange(ViewList.IndexOf(child),
                                            (ViewList.IndexOf(IntersectedChild) - ViewList.IndexOf(child)) + 1);
                                    var rest = from z in ViewList
                                               where !newDraggedList.Contains(z)
                                               select z;

                                    foreach (var view in rest)
                                    {
                                        view.TranslateTo(0, 0, 250);
                                        Moved.Remove(view);
                                    }
                                    DraggedList = newDraggedList;

                                    foreach (var view in DraggedList)
                                    {
                                        if (view != child)
                                        {
                                            MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) - 1], false, true,
                                                view == DraggedList.Last(), false);
                                            if (!Moved.Contains(view)) Moved.Add(view);
                                        }
                                    }
                                }
                                else
                                {
                                    var newDraggedList =
                                        ViewList.GetRange(ViewList.IndexOf(IntersectedChild),
                                            (ViewList.IndexOf(child) - ViewList.IndexOf(IntersectedChild)) + 1);
                                    var rest = from z in ViewList
                                               where !newDraggedList.Contains(z)
                                               select z;

                                    foreach (var view in rest)
                                    {
                                        view.TranslateTo(0, 0, 250);
                                        Moved.Remove(view);
                                    }

                                    DraggedList = newDraggedList;


                                    foreach (var view in DraggedList)
                                    {
                                        if (view != child)
                                        {
                                            MoveItemsToNewLocations(view, DraggedList[DraggedList.IndexOf(view) + 1], false, true,
                                                view == DraggedList.Last(), false);
                                            if (!Moved.Contains(view)) Moved.Add(view);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The timer runs only once a target exists, so grouping is checked only while
                    // hovering a frame.
                    HoverTimer.Start();
                }
                else
                {
                    // No overlap now: the previous target and all other frames return to their
                    // cells, borders turn black and the target is cleared.
                    if (IntersectedChild != null && DraggedList != null)
                    {

                        IntersectedChild.TranslateTo(0, 0, 250);
                        ((Frame)IntersectedChild).BorderColor = Color.Black;
                        ((Frame)child).BorderColor = Color.Black;
                        foreach (var view in from view in ViewList where view != child select view)
                        {
                            if (view != child) view.TranslateTo(0, 0, 250);
                        }

                        IntersectedChild = null;
                    }
                }
            }
        }

        /// <summary>
        /// Splits into consecutive chunks by integer division of the index; the callers only count
        /// the chunks as rows. Example: 5 items with size 2 give [0,1], [2,3], [4].
        /// </summary>
        private static List<List<T>> ChunkBy<T>(List<T> source, int chunkSize)
        {
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        /// <summary>
        /// Appends frames for entries that no frame shows and places them after the last frame,
        /// continuing the grid. Entries are matched by reference against each frame content's
        /// BindingContext. Existing frames are never moved or removed here, so removals and
        /// reorders depend on PopulateCollection or the drag code.
        /// </summary>
        public void RefreshList()
        {
            //New Items
            var newItems = ItemsList.Cast<object>().Where(x => !ViewList.Any(y => ((Frame)y).Content.BindingContext == x));
            // The query is lazy, so Any and the foreach below each re-evaluate it.
            if (newItems != null && newItems.Any())
            {
                int columnIndex = 0;
                // The start row is the frame count over the columns. If a row is partial, the
                // column continues after its frames. Example: 5 frames in 2 columns give row 2,
                // column 1.
                int rowIndex = ViewList.Count / ColumnNumber;

                // Rows are taken from the current frames, before any are appended.
                var rows = ChunkBy(ViewList, ColumnNumber);

                // Only a partial row sets the start column; with only full rows it stays 0.
                if (rows.Any(x => x.Count < ColumnNumber))
                {
                    List<View> row = rows.First(x => x.Count < ColumnNumber);
                    columnIndex = row.Count;
                }

                // A partial last row is already counted in rows.Count, while full rows need one
                // more. Example: 4 frames in 2 columns at height 150 give (2 + 1) × 160 + 80 =
                // 560.
                if (columnIndex > 0) collectionRoot.HeightRequest = (ViewSize.Height + 10) * rows.Count + collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;
                else collectionRoot.HeightRequest = (ViewSize.Height + 10) * (rows.Count + 1) + collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;

                // Each new entry gets the same frame, template, constraints and recognizers as in
                // PopulateCollection.
                foreach (var itemSource in newItems)
                {
                    Frame thisFrame = new Frame()
                    {
                        WidthRequest = ViewSize.Width,
                        HeightRequest = ViewSize.Height,
                        CornerRadius = 10,
                        Padding = 10,
                        BorderColor = Color.Black,
                        Margin = 10,
                    };

                    // The BindingContext set here is what later calls compare against to see that
                    // this entry is shown.
                    if (ItemTemplate != null)
                    {
                        var view = (View)ItemTemplate.CreateContent();
                        view.BindingContext = itemSource;
                        thisFrame.Content = view;
                    }

                    //set X dimension of new frame
                    if (columnIndex == 0)
                    {
                        // Same first-column rule as PopulateCollection.
                        var xconstraint = Constraint.RelativeToParent(parent => parent.X);
                        Constraint yConstraint;
                        if (ViewList.Count == 0)
                            yConstraint = Constraint.RelativeToParent(parent => parent.Y);
                        else
                        {
                            int thisRow = rowIndex; // Extremely important to avoid pointing to the column of last item
                            yConstraint = Constraint.RelativeToParent(parent => parent.Y + ViewSize.Height * thisRow);
                        }
                        // Advance and wrap exactly as in PopulateCollection.
                        columnIndex++;
                        if (columnIndex == ColumnNumber)
                        {
                            columnIndex = 0;
                            rowIndex++;
                        }

                        collectionRoot.Children.Add(thisFrame,
                            xconstraint,
                            yConstraint,
                            Constraint.Constant(thisFrame.WidthRequest), Constraint.Constant(thisFrame.HeightRequest));


                    }
                    else
                    {
                        int thisRow = rowIndex; // Extremely important to avoid pointing to the column of last item
                        int thisColumn = columnIndex;
                        var xconstraint = Constraint.RelativeToParent(parent => parent.X + (thisColumn * ViewSize.Width));
                        var yConstraint = Constraint.RelativeToParent(parent => parent.Y + ViewSize.Height * thisRow);
                        // Later columns sit ViewSize.Width times the column number to the right.
                        collectionRoot.Children.Add(thisFrame,
                            xconstraint, yConstraint,
                            Constraint.Constant(thisFrame.WidthRequest), Constraint.Constant(thisFrame.HeightRequest));

                        columnIndex++;

                        if (columnIndex == ColumnNumber)
                        {
                            columnIndex = 0;
                            rowIndex++;
                        }
                    }

                    // Same gesture wiring as PopulateCollection.
                    var thePanRecognizer = new PanGestureRecognizer();
                    thePanRecognizer.PanUpdated += PanGestureRecognizer_PanUpdated;
                    thisFrame.GestureRecognizers.Add(thePanRecognizer);

                    var theTapRecognizer = new TapGestureRecognizer();
                    // Same tap behaviour as PopulateCollection.
                    theTapRecognizer.Tapped += (s, e) =>
                    {
                        if (ItemTappedCommand != null)
                        {
                            ItemTappedCommand.Execute(((Frame)s).Content.BindingContext);
                        }
                    };
                    thisFrame.GestureRecognizers.Add(theTapRecognizer);


                    // Appending keeps ViewList aligned with ItemsList as long as the new entries
                    // were added at its end.
                    ViewList.Add(thisFrame);
                }
                // Re-anchors the strip from HeightRequest, the value just set above.
                if (DeleteFrame != null)
                {
                    Constraint constraint;
                    if (collectionRoot.HeightRequest > rootScroll.Height)
                    {
                        constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                    }
                    else
                    {
                        constraint = Constraint.Constant(collectionRoot.HeightRequest - 60);
                    }
                    RelativeLayout.SetYConstraint(DeleteFrame, constraint);
                }
            }
        }

        /// <summary>
        /// Drawn rectangle: layout position plus translation, same size. Example: X 160 with
        /// TranslationX −90 and width 150 gives X 70.
        /// </summary>
        private Rect GetTranslatedRect(View view)
        {
            return new Rect(view.X + view.TranslationX, view.Y + view.TranslationY, view.Width, view.Height);
        }

        /// <summary>
        /// One handler for all frames. Started raises the frame and the strip; Running moves the
        /// frame and calls ChildHasMoved. Completed or Canceled resolves the drop in this order:
        /// group if both frames are blue, delete if over the strip, commit the shifted run if the
        /// drop passes the half-way test, otherwise return to the cell. Every exit clears the
        /// shared drag state and re-enables the frames it disabled.
        /// </summary>
        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var frame = (Frame)sender;

            //cancels drag if another view is being dragged already
            if (DraggedView != null && !frame.Equals(DraggedView)) return;

            // Started does not set DraggedView, so the check above begins blocking other frames at
            // the first Running update, when ChildHasMoved sets it.
            if (e.StatusType == GestureStatus.Started)
            {
                //raise the frame of an item being touched untill gesture ends
                //touching a view also raises the DeleteFrame so it has to be raised as well
                collectionRoot.RaiseChild(frame);
                collectionRoot.RaiseChild(DeleteFrame);
                // The strip is visible only during a gesture; every completion path hides it
                // again.
                DeleteFrame.IsVisible = true;
            }

            if (e.StatusType == GestureStatus.Running)
            {
                // On Android the totals are added to the current translation on each update.
                // Elsewhere translation is set from the totals, with startY added to Y to account
                // for the auto-scroll shifts.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    frame.TranslationX = frame.TranslationX + e.TotalX;
                    frame.TranslationY = frame.TranslationY + e.TotalY;
                }
                else
                {
                    // While the frame's translated bottom is above the content's bottom, the frame
                    // follows the finger. Otherwise it is placed one frame height higher and the
                    // content height is requested again.
                    if ((frame.Y + frame.TranslationY + frame.Height) < collectionRoot.Bounds.Bottom)
                    {
                        frame.TranslationY = e.TotalY + startY;
                        frame.TranslationX = e.TotalX;
                    }
                    else
                    {
                        // Subtracting the frame height pulls it back inside the content.
                        frame.TranslationY = e.TotalY + startY - frame.Height;
                        frame.TranslationX = e.TotalX;

                        // Same height formula as PopulateCollection.
                        var rows = ChunkBy(ViewList, ColumnNumber);

                        collectionRoot.HeightRequest = (ViewSize.Height + 10) * rows.Count + collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;
                    }
                }
                
                // The preview, auto-scroll and strip handling run on every update.
                ChildHasMoved(frame);
            }

            // Completed and Canceled take the same path, so a cancelled pan can still group,
            // delete or reorder.
            if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
            {
                // Frames stay disabled while the drop resolves. Each return path below and the end
                // of this block enable them again.
                foreach (var view in ViewList)
                    view.IsEnabled = false;

                // Stops the grouping checks and resets every auto-scroll offset for the next
                // gesture.
                HoverTimer.Stop();
                // Zeroing originalYUp and originalYDown makes the next gesture record its own
                // first-shift positions.
                startY = 0;
                originalYUp = 0;
                originalYDown = 0;
                wasGoingDown = false;
                wasGoingUp = false;
                lastDownTranslationY = 0;
                lastUpTranslationY = 0;
                // Grouping applies only when the hover timer left both the dragged frame and the
                // target blue.
                if (IntersectedChild != null)
                    if (frame.BorderColor == Color.Blue && ((Frame)IntersectedChild).BorderColor == Color.Blue)
                    {
                        //group again in case gesture ends not finished
                        if (GroupAction != null)
                        {
                            // Both entries are located through ViewList positions in ItemsList.
                            int frameIndex = ViewList.IndexOf(frame);
                            var frameObj = ItemsList[frameIndex];
                            int intersectedIndex = ViewList.IndexOf(IntersectedChild);
                            var intersectedObj = ItemsList[intersectedIndex];

                            var intersectionData = new DragAndDropIntersectedItems
                            {
                                DraggedObject = frameObj,
                                IntersectedObject = intersectedObj,
                            };
                            // The callback may replace IntersectedObject, and that replacement is
                            // what gets written back.
                            var result = await GroupAction(intersectionData);
                            if (result)
                            {
                                ((Frame)IntersectedChild).BorderColor = Color.Black;
                                ((Frame)IntersectedChild).Content.BindingContext = intersectionData.IntersectedObject;
                                // The target's BindingContext was set first, so the Replace event
                                // from the ItemsList write below makes RefreshList find the object
                                // already shown and append nothing. Remove then runs while
                                // DraggedView is still set, so no rebuild happens.
                                int index = ViewList.IndexOf(frame);
                                object obj = ItemsList[index];
                                // The grouped object takes the target's slot before the dragged
                                // entry is removed, so intersectedIndex is still valid.
                                ItemsList[intersectedIndex] = intersectionData.IntersectedObject;
                                ItemsList.Remove(obj);
                                // The dragged frame fades out, then its translation is cleared so
                                // the later constraint moves start from its layout position.
                                await frame.FadeTo(0);
                                frame.TranslationX = 0;
                                frame.TranslationY = 0;

                                // The dragged frame and every frame after it in ViewList. Each
                                // later frame then takes its predecessor's cell, closing the gap
                                // left by the removed entry.
                                var subList =
                                    ViewList.GetRange(ViewList.IndexOf(frame), ViewList.Count -
                                        ViewList.IndexOf(frame));
                                
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // The dragged frame first moves onto the target's cell; it is
                                    // removed right after.
                                    MoveItemsToNewLocations(frame, IntersectedChild, false);

                                    foreach (var view in
                                        from view in subList
                                        where view != frame
                                        select view
                                    ) MoveItemsToNewLocations(view, subList[subList.IndexOf(view) - 1], false, true,
                                        view == subList.Last(), true);
                                    
                                    // After ViewList.Remove, ViewList again matches ItemsList,
                                    // which already lost the entry.
                                    ViewList.Remove(frame);
                                    collectionRoot.Children.Remove(frame);
                                    IntersectedChild = null;
                                    DraggedView = null;

                                    // Height shrinks to the new row count, and the strip is
                                    // re-anchored and hidden.
                                    var rows = ChunkBy(ViewList, ColumnNumber);
                                    collectionRoot.HeightRequest = (ViewSize.Height + 10) * rows.Count + collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;
                                    DeleteFrame.IsVisible = false;

                                    if (DeleteFrame != null)
                                    {
                                        Constraint constraint;
                                        if (collectionRoot.HeightRequest > rootScroll.Height)
                                        {
                                            constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                                        }
                                        else
                                        {
                                            constraint = Constraint.Constant(collectionRoot.HeightRequest - 60);
                                        }
                                        RelativeLayout.SetYConstraint(DeleteFrame, constraint);
                                    }
                                });
                                // Borders and translations are reset and the shared drag state
                                // cleared before returning.
                                foreach (var view in ViewList)
                                {
                                    ((Frame)view).BorderColor = Color.Black;
                                    view.TranslateTo(0, 0, 250);
                                }
                                // Emptying the run and Moved keeps the next gesture from seeing
                                // this one's preview.
                                DraggedList.Clear();
                                Moved.Clear();
                                IntersectedChild = null;
                                foreach (var view in ViewList)
                                    view.IsEnabled = true;
                                return;
                            }
                            else
                            {

                                // GroupAction declined: both frames return to their cells, borders
                                // turn black, and the drag state and strip are cleared.
                                DraggedView.TranslateTo(0, 0, 250);
                                IntersectedChild.TranslateTo(0, 0, 250);
                                DraggedView = null;
                                DeleteFrame.IsVisible = false;
                                frame.BorderColor = Color.Black;
                                ((Frame)IntersectedChild).BorderColor = Color.Black;
                                DraggedList.Clear();
                                Moved.Clear();
                                IntersectedChild = null;
                                foreach (var view in ViewList)
                                    view.IsEnabled = true;
                                return;
                            }
                        }
                    }

                //forcefully unhover since if the user leaved fast the frame might hover even after gesture ended
                frame.BorderColor = Color.Black;
                // Reached when there was no group, or when GroupAction was not set.
                if (IntersectedChild != null) ((Frame)IntersectedChild).BorderColor = Color.Black;

                // The drawn position at release decides deletion, not the red border.
                var translatedChildRect = GetTranslatedRect(frame);
                if (translatedChildRect.IntersectsWith(GetTranslatedRect(DeleteFrame)))
                {
                    //We need to remove the item from the ItemsList => Remove Event
                    var frameIndex = ViewList.IndexOf(frame);
                    // Remove runs while DraggedView is still set, so the change handlers take the
                    // append-only path and nothing is rebuilt; the frame shifts below close the
                    // gap.
                    var frameObj = ItemsList[frameIndex];
                    ItemsList.Remove(frameObj);
                    await frame.FadeTo(0);
                    frame.TranslationX = 0;
                    frame.TranslationY = 0;

                    // Same gap-closing as in grouping: each later frame moves into its
                    // predecessor's cell with a full constraint change.
                    var subList =
                        ViewList.GetRange(ViewList.IndexOf(frame), ViewList.Count -
                            ViewList.IndexOf(frame));

                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The shifts run on the UI thread, then the frame leaves ViewList and the
                        // layout, the height shrinks and the strip is re-anchored.
                        foreach (var view in
                            from view in subList
                            where view != frame
                            select view
                        ) MoveItemsToNewLocations(view, subList[subList.IndexOf(view) - 1], false, true,
                            view == subList.Last(), true);

                        // ViewList drops the frame only after the shifts, which look up each
                        // predecessor in subList rather than in ViewList.
                        ViewList.Remove(frame);
                        collectionRoot.Children.Remove(frame);

                        var rows = ChunkBy(ViewList, ColumnNumber);
                        collectionRoot.HeightRequest = (ViewSize.Height + 10) * rows.Count + collectionRoot.Padding.Top + collectionRoot.Padding.Bottom + 80;
                        DraggedView = null;
                        DeleteFrame.IsVisible = false;

                        if (DeleteFrame != null)
                        {
                            Constraint constraint;
                            if (collectionRoot.HeightRequest > rootScroll.Height)
                            {
                                constraint = Constraint.Constant(rootScroll.Y + rootScroll.Height - 60);
                            }
                            else
                            {
                                constraint = Constraint.Constant(collectionRoot.HeightRequest - 60);
                            }
                            RelativeLayout.SetYConstraint(DeleteFrame, constraint);
                        }
                    });

                    // Borders and translations reset, the drag state clears and the frames are
                    // enabled again before returning.
                    foreach (var view in ViewList)
                    {
                        ((Frame)view).BorderColor = Color.Black;
                        view.TranslateTo(0, 0, 250);
                    }
                    IntersectedChild = null;
                    DraggedList.Clear();
                    Moved.Clear();
                    foreach (var view in ViewList)
                        view.IsEnabled = true;
                    return;
                }

                // Reorder path: a run was shifted during the drag. It is committed only if the
                // dragged frame covers more than half of the target at release.
                if (IntersectedChild != null && DraggedList != null &&
                    DraggedList.Count > 0)
                {
                    // Same half-way edges as the preview threshold in MoveItemsToNewLocations.
                    if (OccupiesMoreThanHalf(IntersectedChild, frame))
                    {
                        // Same row: the direction along the run decides the loop order below.
                        if (IntersectedChild.Y == frame.Y
                        ) //if on the same row it is needed to move the dragged next to intersected child
                        {
                            // Target after the dragged frame: both passes walk the run from its
                            // far end toward the dragged frame.
                            if (IntersectedChild.X > frame.X)
                            {
                                // The first pass only animates (completeMove false) and awaits
                                // each step, so the animations run one after another.
                                for (var i = DraggedList.Count - 1; i > 0; i--)
                                {
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i - 1],
                                        DraggedList[i - 1] != frame, true, false, false,
                                        true, DraggedList[i - 1] == frame);
                                }

                                // The second pass swaps each adjacent pair's constraints and their
                                // ItemsList and ViewList entries. DraggedList itself is not
                                // reordered. Example: run [d, a, b] with d dragged: swap (b, a),
                                // then (a, d), giving order a, b, d, so d takes b's old cell.
                                for (var i = DraggedList.Count - 1; i > 0; i--)
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i - 1],
                                        true, true, false, true, false,
                                        DraggedList[i - 1] == frame);
                            }
                            else
                            {
                                // Target before the dragged frame: the mirror image, walking the
                                // run from its start toward the dragged frame.
                                for (var i = 0; i < DraggedList.Count - 1; i++)
                                {
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i + 1],
                                        DraggedList[i + 1] != frame, true, false, false,
                                        true, DraggedList[i + 1] == frame);
                                }

                                for (var i = 0; i < DraggedList.Count - 1; i++)
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i + 1],
                                        true, true, false, true, false,
                                        DraggedList[i + 1] == frame);
                            }
                        }
                        else
                        {
                            // Different rows: target below uses the far-end order and target above
                            // the forward order, with the same two passes.
                            if(IntersectedChild.Y > frame.Y)
                            {
                                for (var i = DraggedList.Count - 1; i > 0; i--)
                                {
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i - 1],
                                        DraggedList[i - 1] != frame, true, false, false,
                                        true, DraggedList[i - 1] == frame);
                                }

                                for (var i = DraggedList.Count - 1; i > 0; i--)
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i - 1],
                                        true, true, false, true, false,
                                        DraggedList[i - 1] == frame);
                            }
                            else
                            {
                                for (var i = 0; i < DraggedList.Count - 1; i++)
                                {
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i + 1],
                                        DraggedList[i + 1] != frame, true, false, false,
                                        true, DraggedList[i + 1] == frame);
                                }

                                for (var i = 0; i < DraggedList.Count - 1; i++)
                                    await MoveItemsToNewLocations(DraggedList[i], DraggedList[i + 1],
                                        true, true, false, true, false,
                                        DraggedList[i + 1] == frame);
                            }
                        }
                    }

                    // Translations of all frames return to zero, because the committed positions
                    // now come from the swapped constraints.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (var view1 in ViewList)
                        {
                            ((Frame)view1).BorderColor = Color.Black;
                            view1.TranslateTo(0, 0, 250);
                        }
                    });
                    IntersectedChild = null;
                    DraggedList.Clear();
                    Moved.Clear();
                }
                else
                {
                    // No run to commit: the dragged frame animates back to its cell, then every
                    // frame resets.
                    await frame.TranslateTo(0, 0, 250);
                    foreach (var view in ViewList)
                    {
                        ((Frame)view).BorderColor = Color.Black;
                        view.TranslateTo(0, 0, 250);
                    }
                    DraggedList.Clear();
                    Moved.Clear();
                }
                // Final reset for the paths that did not return early: the run, Moved, the target
                // and the dragged frame clear, the strip hides and the frames are enabled again.
                DraggedList.Clear();
                Moved.Clear();
                IntersectedChild = null;
                DraggedView = null;
                DeleteFrame.IsVisible = false;
                foreach (var view in ViewList)
                    view.IsEnabled = true;
            }
        }

        /// <summary>
        /// Release test: on each axis where the frames differ, the dragged frame's translated
        /// leading edge must pass the target's translated midpoint. Example: same row, target at X
        /// 160 with width 150, dragged frame at home X 0 with width 150 needs 0 + TranslationX +
        /// 150 &gt; 160 + 75, so TranslationX &gt; 85.
        /// </summary>
        private bool OccupiesMoreThanHalf(View intersectedChild, View frame)
        {
            // Same row: only the horizontal test applies.
            if (intersectedChild.Y == frame.Y)
            {
                if (intersectedChild.X > frame.X)
                {
                    return frame.X + frame.TranslationX + frame.Width > intersectedChild.X + intersectedChild.TranslationX +
                            intersectedChild.Width * .5;
                }
                else
                {
                    return frame.X + frame.TranslationX < intersectedChild.X + intersectedChild.TranslationX +
                      intersectedChild.Width * .5;
                }
            }
            else
            {
                // Same column: only the vertical test applies, using the bottom edge when the
                // target is below and the top edge when it is above.
                if (intersectedChild.X == frame.X)
                {
                    if (intersectedChild.Y > frame.Y)
                    {
                        return frame.Y + frame.TranslationY + frame.Height > intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5;
                    }
                    else
                    {
                        return frame.Y + frame.TranslationY < intersectedChild.Y + intersectedChild.TranslationY +
                          intersectedChild.Height * .5;
                    }
                }
                else
                {
                    // Diagonal: the horizontal result is computed first.
                    bool output;

                    if(intersectedChild.X > frame.X)
                    {
                        output = frame.X + frame.TranslationX + frame.Width > intersectedChild.X + intersectedChild.TranslationX +
                            intersectedChild.Width * .5;
                    }
                    else
                    {
                        output = frame.X + frame.TranslationX - frame.Width < intersectedChild.X + intersectedChild.TranslationX +
                          intersectedChild.Width * .5;
                    }

                    // and both axes must pass.
                    if (intersectedChild.Y > frame.Y)
                    {
                        output = output && frame.Y + frame.TranslationY + frame.Height > intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5;
                    }
                    else
                    {
                        output = output && frame.Y + frame.TranslationY - frame.Height < intersectedChild.Y + intersectedChild.TranslationY +
                          intersectedChild.Height * .5;
                    }

                    return output;
                }
            }
        }

        /// <summary>
        /// Moves intersectedChild into frame's cell and, with moveOriginal, frame into
        /// intersectedChild's cell. alwaysMove skips the half-way test; animate and animateOriginal
        /// choose which translations animate. completeMove replaces translation with the swapped
        /// constraints, and together with moveOriginal also swaps both entries in ItemsList and
        /// ViewList. Below the threshold both return and the target clears. Constraints are read
        /// before any await, so callers that loop without awaiting each get the cells as they were
        /// before the move.
        /// </summary>
        private async Task MoveItemsToNewLocations(
            View intersectedChild, View frame, bool moveOriginal = true, bool alwaysMove = false, bool isLast = false, bool completeMove = true, bool animate = true, bool animateOriginal = true)
        {
            // Same row: horizontal exchange.
            if (intersectedChild.Y == frame.Y)
            {
                if (intersectedChild.X > frame.X)
                {
                    // The test passes once frame's translated right edge is beyond
                    // intersectedChild's translated midpoint, or whenever alwaysMove is set.
                    if (frame.X + frame.TranslationX + frame.Width >
                        intersectedChild.X + intersectedChild.TranslationX +
                        intersectedChild.Width * .5 || alwaysMove)
                    {
                        // All four constraints are read before any is changed, so the exchange
                        // uses the original cells.
                        var IntersectedChildNewXConstraint = RelativeLayout.GetXConstraint(frame);
                        var IntersectedChildNewYConstraint = RelativeLayout.GetYConstraint(frame);
                        var FrameNewXConstraint = RelativeLayout.GetXConstraint(intersectedChild);
                        var FrameNewYConstraint = RelativeLayout.GetYConstraint(intersectedChild);

                        // frame's offset to reach intersectedChild's cell; intersectedChild uses
                        // the negated offset. Example: X 160 and X 0 give frame +160 and
                        // intersectedChild −160.
                        var newX = intersectedChild.X - frame.X;
                        var newY = 0;

                        // When frame stays put, intersectedChild's animation is awaited; otherwise
                        // it runs alongside frame's animation.
                        if (animate)
                            if (!moveOriginal)
                                await intersectedChild.TranslateTo(-(intersectedChild.X - frame.X), 0, 250);
                            else
                                intersectedChild.TranslateTo(-(intersectedChild.X - frame.X), 0, 250);

                        // Zero translation together with frame's old constraint makes that cell
                        // intersectedChild's layout position.
                        if (completeMove)
                        {
                            intersectedChild.TranslationX = 0;
                            intersectedChild.TranslationY = 0;
                            RelativeLayout.SetXConstraint(intersectedChild, IntersectedChildNewXConstraint);
                            RelativeLayout.SetYConstraint(intersectedChild, IntersectedChildNewYConstraint);
                        }

                        // Only animates frame toward its new cell; the constraint change follows
                        // below.
                        if (animateOriginal)
                            if (moveOriginal)
                                await frame.TranslateTo(newX, newY, 250);

                        // The last frame of a run settles back to zero translation after its
                        // constraint changed.
                        if (animate)
                            if (isLast && completeMove)
                                intersectedChild.TranslateTo(0, 0, 250);

                        // A full exchange also swaps the two entries in ItemsList and ViewList at
                        // the same indices, so the lists stay aligned. The ItemsList writes raise
                        // change events, which take the append-only path during a drag.
                        if (moveOriginal && completeMove)
                        {
                            frame.TranslationX = 0;
                            frame.TranslationY = 0;
                            RelativeLayout.SetXConstraint(frame, FrameNewXConstraint);
                            RelativeLayout.SetYConstraint(frame, FrameNewYConstraint);

                            var frameIndex = ViewList.IndexOf(frame);
                            var intersectedChildIndex = ViewList.IndexOf(intersectedChild);

                            // Example: frameIndex 2 and intersectedChildIndex 3 turn [A, B, C, D]
                            // into [A, B, D, C] in both lists.
                            var item1 = ItemsList[frameIndex];
                            var item2 = ItemsList[intersectedChildIndex];
                            ItemsList[frameIndex] = item2;
                            ItemsList[intersectedChildIndex] = item1;
                            ViewList[frameIndex] = intersectedChild;
                            ViewList[intersectedChildIndex] = frame;

                            if (animateOriginal) await frame.TranslateTo(0, 0, 250);
                        }
                    }
                    else
                    {
                        // Threshold not met: both return to their cells and the shared target
                        // clears.
                        frame.TranslateTo(0, 0, 250);
                        intersectedChild.TranslateTo(0, 0, 250);
                        intersectedChild = null;

                        IntersectedChild = null;
                    }

                }
                else
                {
                    // intersectedChild to the left: the test uses frame's translated left edge
                    // against intersectedChild's translated midpoint.
                    if (frame.X + frame.TranslationX <
                        intersectedChild.X + intersectedChild.TranslationX +
                        intersectedChild.Width * .5 || alwaysMove)
                    {
                        // Same read-before-write order of the constraints as the branch above.
                        var IntersectedChildNewXConstraint = RelativeLayout.GetXConstraint(frame);
                        var IntersectedChildNewYConstraint = RelativeLayout.GetYConstraint(frame);
                        var FrameNewXConstraint = RelativeLayout.GetXConstraint(intersectedChild);
                        var FrameNewYConstraint = RelativeLayout.GetYConstraint(intersectedChild);
                        if (animate)
                            if (!moveOriginal)
                                await intersectedChild.TranslateTo(frame.X - intersectedChild.X, 0, 250);
                            else
                                intersectedChild.TranslateTo(frame.X - intersectedChild.X, 0, 250);
                        // frame's offset to reach intersectedChild's cell, the negative of
                        // intersectedChild's offset.
                        var newX = -(frame.X - intersectedChild.X);
                        var newY = 0;

                        if (completeMove)
                        {
                            intersectedChild.TranslationX = 0;
                            intersectedChild.TranslationY = 0;
                            RelativeLayout.SetXConstraint(intersectedChild, IntersectedChildNewXConstraint);
                            RelativeLayout.SetYConstraint(intersectedChild, IntersectedChildNewYConstraint);
                        }

                        if (animateOriginal)
                            if (moveOriginal)
                                await frame.TranslateTo(newX, newY, 250);

                        if (animate)
                            if (isLast && completeMove)
                                intersectedChild.TranslateTo(0, 0, 250);

                        if (moveOriginal && completeMove)
                        {
                            frame.TranslationX = 0;
                            frame.TranslationY = 0;
                            RelativeLayout.SetXConstraint(frame, FrameNewXConstraint);
                            RelativeLayout.SetYConstraint(frame, FrameNewYConstraint);

                            var frameIndex = ViewList.IndexOf(frame);
                            var intersectedChildIndex = ViewList.IndexOf(intersectedChild);

                            var item1 = ItemsList[frameIndex];
                            var item2 = ItemsList[intersectedChildIndex];
                            ItemsList[frameIndex] = item2;
                            ItemsList[intersectedChildIndex] = item1;
                            ViewList[frameIndex] = intersectedChild;
                            ViewList[intersectedChildIndex] = frame;

                            if (animateOriginal) await frame.TranslateTo(0, 0, 250);
                        }
                    }
                    else
                    {
                        frame.TranslateTo(0, 0, 250);
                        intersectedChild.TranslateTo(0, 0, 250);
                        intersectedChild = null;

                        IntersectedChild = null;
                    }
                }
            }
            else
            {
                // Same column: the vertical version of the same steps, using Y offsets and
                // heights.
                if (intersectedChild.X == frame.X)
                {
                    // intersectedChild below: frame's translated bottom must pass
                    // intersectedChild's translated vertical midpoint.
                    if (intersectedChild.Y > frame.Y)
                    {
                        // Offsets are the Y difference with opposite signs, for example +160 and
                        // −160.
                        if (frame.Y + frame.TranslationY + frame.Height >
                            intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5 || alwaysMove)
                        {
                            var IntersectedChildNewXConstraint = RelativeLayout.GetXConstraint(frame);
                            var IntersectedChildNewYConstraint = RelativeLayout.GetYConstraint(frame);
                            var FrameNewXConstraint = RelativeLayout.GetXConstraint(intersectedChild);
                            var FrameNewYConstraint = RelativeLayout.GetYConstraint(intersectedChild);
                            if (animate)
                                if (!moveOriginal)
                                    await intersectedChild.TranslateTo(0, -(intersectedChild.Y - frame.Y),
                                        250);
                                else
                                    intersectedChild.TranslateTo(0, -(intersectedChild.Y - frame.Y), 250);
                            var newX = 0;
                            var newY = intersectedChild.Y - frame.Y;

                            if (completeMove)
                            {
                                intersectedChild.TranslationX = 0;
                                intersectedChild.TranslationY = 0;
                                RelativeLayout.SetXConstraint(intersectedChild, IntersectedChildNewXConstraint);
                                RelativeLayout.SetYConstraint(intersectedChild, IntersectedChildNewYConstraint);
                            }
                            if (animateOriginal)
                                if (moveOriginal)
                                    await frame.TranslateTo(newX, newY, 250);

                            if (animate)
                                if (isLast && completeMove)
                                    intersectedChild.TranslateTo(0, 0, 250);

                            if (moveOriginal && completeMove)
                            {
                                frame.TranslationX = 0;
                                frame.TranslationY = 0;
                                RelativeLayout.SetXConstraint(frame, FrameNewXConstraint);
                                RelativeLayout.SetYConstraint(frame, FrameNewYConstraint);

                                var frameIndex = ViewList.IndexOf(frame);
                                var intersectedChildIndex = ViewList.IndexOf(intersectedChild);

                                var item1 = ItemsList[frameIndex];
                                var item2 = ItemsList[intersectedChildIndex];
                                ItemsList[frameIndex] = item2;
                                ItemsList[intersectedChildIndex] = item1;
                                ViewList[frameIndex] = intersectedChild;
                                ViewList[intersectedChildIndex] = frame;

                                if (animateOriginal) await frame.TranslateTo(0, 0, 250);
                            }
                        }
                        else
                        {
                            frame.TranslateTo(0, 0, 250);
                            intersectedChild.TranslateTo(0, 0, 250);
                            intersectedChild = null;
                        }
                    }
                    else
                    {
                        // intersectedChild above: frame's translated top must be before
                        // intersectedChild's translated vertical midpoint.
                        if (frame.Y + frame.TranslationY <
                            intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5 || alwaysMove)
                        {
                            var IntersectedChildNewXConstraint = RelativeLayout.GetXConstraint(frame);
                            var IntersectedChildNewYConstraint = RelativeLayout.GetYConstraint(frame);
                            var FrameNewXConstraint = RelativeLayout.GetXConstraint(intersectedChild);
                            var FrameNewYConstraint = RelativeLayout.GetYConstraint(intersectedChild);
                            if (animate)
                                if (!moveOriginal)
                                    await intersectedChild.TranslateTo(0, frame.Y - intersectedChild.Y, 250);
                                else
                                    intersectedChild.TranslateTo(0, frame.Y - intersectedChild.Y, 250);

                            var newX = 0;
                            var newY = -(frame.Y - intersectedChild.Y);
                            if (completeMove)
                            {
                                intersectedChild.TranslationX = 0;
                                intersectedChild.TranslationY = 0;

                                RelativeLayout.SetXConstraint(intersectedChild, IntersectedChildNewXConstraint);
                                RelativeLayout.SetYConstraint(intersectedChild, IntersectedChildNewYConstraint);
                            }

                            if (animateOriginal)
                                if (moveOriginal)
                                    await frame.TranslateTo(newX, newY, 250);
                            if (animate)
                                if (isLast && completeMove)
                                    intersectedChild.TranslateTo(0, 0, 250);
                            if(moveOriginal && completeMove)
                            {

                                frame.TranslationX = 0;
                                frame.TranslationY = 0;

                                RelativeLayout.SetXConstraint(frame, FrameNewXConstraint);
                                RelativeLayout.SetYConstraint(frame, FrameNewYConstraint);

                                var frameIndex = ViewList.IndexOf(frame);
                                var intersectedChildIndex = ViewList.IndexOf(intersectedChild);

                                var item1 = ItemsList[frameIndex];
                                var item2 = ItemsList[intersectedChildIndex];
                                ItemsList[frameIndex] = item2;
                                ItemsList[intersectedChildIndex] = item1;
                                ViewList[frameIndex] = intersectedChild;
                                ViewList[intersectedChildIndex] = frame;

                                if (animateOriginal) await frame.TranslateTo(0, 0, 250);
                            }
                        }
                        else
                        {
                            frame.TranslateTo(0, 0, 250);
                            intersectedChild.TranslateTo(0, 0, 250);
                            intersectedChild = null;

                            IntersectedChild = null;
                        }
                    }
                }
                else
                {
                    // Different row and column: each axis is tested and its offsets computed
                    // separately.
                    double xFrame = 0;
                    double yFrame = 0;
                    double xintersectedChild = 0;
                    double yintersectedChild = 0;
                    // Any axis that fails the test clears this flag, so the exchange happens only
                    // when both axes pass.
                    var finishTranslate = true;

                    // Horizontal offsets are the X difference with opposite signs, as in the
                    // same-row case.
                    if (intersectedChild.X > frame.X)
                    {
                        if (frame.X + frame.TranslationX + frame.Width >
                            intersectedChild.X + intersectedChild.TranslationX +
                            intersectedChild.Width * .5 || alwaysMove)
                        {
                            xintersectedChild = -(intersectedChild.X - frame.X);
                            xFrame = intersectedChild.X - frame.X;
                        }
                        else
                        {
                            finishTranslate = false;
                        }
                    }
                    else
                    {
                        if (frame.X + frame.TranslationX - frame.Width <
                            intersectedChild.X + intersectedChild.TranslationX +
                            intersectedChild.Width * .5 || alwaysMove)
                        {
                            xintersectedChild = frame.X - intersectedChild.X;
                            xFrame = -(frame.X - intersectedChild.X);
                        }
                        else
                        {
                            finishTranslate = false;
                        }
                    }

                    // Vertical offsets are the Y difference with opposite signs, as in the
                    // same-column case.
                    if (intersectedChild.Y > frame.Y)
                    {
                        if (frame.Y + frame.TranslationY + frame.Height >
                            intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5 || alwaysMove)
                        {
                            yFrame = intersectedChild.Y - frame.Y;
                            yintersectedChild = -(intersectedChild.Y - frame.Y);
                        }
                        else
                        {
                            finishTranslate = false;
                        }
                    }
                    else
                    {
                        if (frame.Y + frame.TranslationY - frame.Height <
                            intersectedChild.Y + intersectedChild.TranslationY +
                            intersectedChild.Height * .5 || alwaysMove)
                        {
                            yintersectedChild = frame.Y - intersectedChild.Y;
                            yFrame = -(frame.Y - intersectedChild.Y);
                        }
                        else
                        {
                            finishTranslate = false;
                        }
                    }

                    // Both axes passed: the same exchange as in the single-axis cases, with a
                    // diagonal translation.
                    if (finishTranslate)
                    {
                        var IntersectedChildNewXConstraint = RelativeLayout.GetXConstraint(frame);
                        var IntersectedChildNewYConstraint = RelativeLayout.GetYConstraint(frame);
                        var FrameNewXConstraint = RelativeLayout.GetXConstraint(intersectedChild);
                        var FrameNewYConstraint = RelativeLayout.GetYConstraint(intersectedChild);
                        // intersectedChild's animation is awaited only when frame is not moved.
                        if (animate)
                            if (!moveOriginal)
                                await intersectedChild.TranslateTo(xintersectedChild, yintersectedChild, 250);
                            else
                                intersectedChild.TranslateTo(xintersectedChild, yintersectedChild, 250);

                        if (completeMove)
                        {
                            intersectedChild.TranslationX = 0;
                            intersectedChild.TranslationY = 0;
                            RelativeLayout.SetXConstraint(intersectedChild, IntersectedChildNewXConstraint);
                            RelativeLayout.SetYConstraint(intersectedChild, IntersectedChildNewYConstraint);
                        }

                        if (animateOriginal)
                            if (moveOriginal)
                                await frame.TranslateTo(xFrame, yFrame, 250);
                        if (animate)
                            if (isLast && completeMove)
                                intersectedChild.TranslateTo(0, 0, 250);

                        // Same entry swap in ItemsList and ViewList as in the other branches.
                        if (moveOriginal && completeMove)
                        {
                            frame.TranslationX = 0;
                            frame.TranslationY = 0;
                            RelativeLayout.SetXConstraint(frame, FrameNewXConstraint);
                            RelativeLayout.SetYConstraint(frame, FrameNewYConstraint);

                            var frameIndex = ViewList.IndexOf(frame);
                            var intersectedChildIndex = ViewList.IndexOf(intersectedChild);

                            var item1 = ItemsList[frameIndex];
                            var item2 = ItemsList[intersectedChildIndex];
                            ItemsList[frameIndex] = item2;
                            ItemsList[intersectedChildIndex] = item1;
                            ViewList[frameIndex] = intersectedChild;
                            ViewList[intersectedChildIndex] = frame;

                            if (animateOriginal) await frame.TranslateTo(0, 0, 250);
                        }
                    }
                    else
                    {
                        // An axis failed: both return to their cells and the shared target clears.
                        frame.TranslateTo(0, 0, 250);
                        intersectedChild.TranslateTo(0, 0, 250);
                        intersectedChild = null;

                        IntersectedChild = null;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the strip above all frames and moves it down by the scroll offset, so its position
        /// in the viewport stays the same while the content scrolls.
        /// </summary>
        private void rootScroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Raising the strip keeps a frame raised during a drag from covering it.
            collectionRoot.RaiseChild(DeleteFrame);
            DeleteFrame.TranslationY = e.ScrollY;
        }
    }
}

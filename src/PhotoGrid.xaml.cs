/*
 * A ListBox of Photo items that starts a drag of the selected photos when the mouse, pressed on an
 * item, moves past the system drag distances on both axes. Mouse-down arms the drag by storing the
 * start point and setting m_IsDown. Mouse-up clears the flag, and the move handler checks it. The
 * drag carries a Photo[] snapshot and offers only Copy. The preview drag handlers set the effect
 * from the allowed effects and the Ctrl key. Context-menu handlers open the selected photo's file,
 * or edit it through the shell.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Documents;
using System.Diagnostics;

namespace TagFlo
{
    public partial class PhotoGrid : ListBox
    {
        /// <summary>
        /// The mouse-down position in grid coordinates. The move handler measures drag distance
        /// from this point.
        /// </summary>
        private Point m_StartPoint = new Point();
        /// <summary>
        /// True only between a mouse-down on an item and the next button-up or drag start.
        /// </summary>
        private bool m_IsDown = false;
        /// <summary>
        /// The photo under the pointer at mouse-down. A null means the press missed every item, so
        /// no drag is armed.
        /// </summary>
        private Photo m_OriginalElement = null;

        /// <summary>
        /// Paints a live copy of another element in a rectangle whose opacity pulses. It stores
        /// LeftOffset and TopOffset and asks its AdornerLayer to update when either one changes.
        /// </summary>
        private class DropPreviewAdorner : Adorner
        {
            private Rectangle m_Child = null;
            private double m_LeftOffset = 0;
            private double m_TopOffset = 0;

            #region Constructor

            public DropPreviewAdorner(UIElement adornedElement, UIElement adorningElement)
                : base(adornedElement)
            {
                VisualBrush adorningBrush = new VisualBrush(adorningElement);
                m_Child = new Rectangle();
                // The size comes from RenderSize, so an element that has not yet been laid out
                // gives a 0 by 0 rectangle.
                m_Child.Width = adorningElement.RenderSize.Width;
                m_Child.Height = adorningElement.RenderSize.Height;
                m_Child.Fill = adorningBrush;
                // The rectangle is not hit-testable, so it doesn't take mouse and drop input from
                // the elements beneath it.
                m_Child.IsHitTestVisible = false;

                // The brush fades from 0.3 to 1 over one second and back again, repeating forever,
                // which makes a two-second pulse.
                DoubleAnimation animation = new DoubleAnimation(0.3, 1,
                                                                new Duration(TimeSpan.FromSeconds(1)));
                animation.AutoReverse = true;
                animation.RepeatBehavior = RepeatBehavior.Forever;
                adorningBrush.BeginAnimation(Brush.OpacityProperty,
                                             animation);
            }

            #endregion

            #region Base Class Overrides

            /// <summary>
            /// Layout passes straight through to the single rectangle child.
            /// </summary>
            protected override Size MeasureOverride(Size constraint)
            {
                m_Child.Measure(constraint);
                return m_Child.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                m_Child.Arrange(new Rect(finalSize));
                return finalSize;
            }

            /// <summary>
            /// The index is ignored. With VisualChildrenCount at 1, the only valid index is 0.
            /// </summary>
            protected override Visual GetVisualChild(int index)
            {
                return m_Child;
            }

            protected override int VisualChildrenCount
            {
                get
                {
                    return 1;
                }
            }

            #endregion
            #region Public Methods

            public double LeftOffset
            {
                get
                {
                    return m_LeftOffset;
                }
                set
                {
                    m_LeftOffset = value;
                    UpdatePosition();
                }
            }

            public double TopOffset
            {
                get
                {
                    return m_TopOffset;
                }
                set
                {
                    m_TopOffset = value;
                    UpdatePosition();
                }
            }

            #endregion
            #region Private Helpers

            private void UpdatePosition()
            {
                // Parent is an AdornerLayer only after the adorner has been added to one. Before
                // that, the new offset is just stored.
                AdornerLayer adornerLayer = this.Parent as AdornerLayer;
                if (adornerLayer != null)
                {
                    adornerLayer.Update(this.AdornedElement);
                }
            }

            #endregion
        }


        public PhotoGrid()
        {
            InitializeComponent();
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(PhotoGrid_PreviewMouseLeftButtonDown);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(PhotoGrid_PreviewMouseLeftButtonUp);
            PreviewMouseMove += new MouseEventHandler(PhotoGrid_PreviewMouseMove);
            PreviewDragOver += new DragEventHandler(PhotoGrid_PreviewDragOver);
            PreviewDrop += new DragEventHandler(PhotoGrid_PreviewDrop);
            PreviewDragEnter += new DragEventHandler(PhotoGrid_PreviewDragEnter);
        }

        /// <summary>
        /// Starts the selected file with the shell "edit" verb when the file's type lists one.
        /// Otherwise nothing happens.
        /// </summary>
        private void PhotoItemMenuEdit_Click(object sender, RoutedEventArgs e)
        {
            Photo d = (Photo)this.SelectedItem;
            string s = d.FullFilename;
            ProcessStartInfo p = new ProcessStartInfo(s);
            foreach (string v in p.Verbs)
            {
                if (v == "edit")
                {
                    p.Verb = "edit";
                    Process.Start(p);
                }

            }
            
        }

        private void PhotoItemMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            Photo d = (Photo)this.SelectedItem;
            string s = d.FullFilename;

            Process.Start(s);

        }

        /// <summary>
        /// A press on empty space leaves m_IsDown false, so moving the mouse afterwards can't start
        /// a drag.
        /// </summary>
        private void PhotoGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_OriginalElement = GetElementFromPoint(this, e.GetPosition(this));
            if (m_OriginalElement == null)
            {
                return;
            }

            m_IsDown = true;
            m_StartPoint = e.GetPosition(this);
        }

        private void PhotoGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_IsDown = false;
        }

        /// <summary>
        /// Walks up the visual tree from the element under the point to the first item container
        /// and returns that container's item as a Photo. It returns null if the walk reaches the
        /// ListBox first, or if the item is not a Photo.
        /// </summary>
        private Photo GetElementFromPoint(ListBox box, Point point)
        {
            UIElement element = (UIElement)box.InputHitTest(point);
            while (true)
            {
                if (element == box)
                {
                    return null;
                }
                // ItemFromContainer gives DependencyProperty.UnsetValue for any element that is
                // not an item container. The loop uses this to tell a container from the parts
                // inside it.
                Object item = box.ItemContainerGenerator.ItemFromContainer(element);
                if (!item.Equals(DependencyProperty.UnsetValue))
                {
                    return item as Photo;
                }
                element = (UIElement)VisualTreeHelper.GetParent(element);
            }

        }

        /// <summary>
        /// Both axes must pass their thresholds. With minimums of 4, a move 10 right and 2 down
        /// starts no drag, but 10 right and 5 down does.
        /// </summary>
        private void PhotoGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (m_IsDown)
            {
                Point currentPoint = e.GetPosition(this);
                if ((Math.Abs(currentPoint.X - m_StartPoint.X) > SystemParameters.MinimumHorizontalDragDistance))
                {
                    if ((Math.Abs(e.GetPosition(this).Y - m_StartPoint.Y) >
                                 SystemParameters.MinimumVerticalDragDistance))
                    {
                        DragStarted();
                    }
                }
            }
        }

        /// <summary>
        /// The selection copied at drag start. This array is the drag data.
        /// </summary>
        private Photo[] selectedPhotos;
        
        private void DragStarted()
        {
            // Cleared first so that a single press starts at most one drag.
            m_IsDown = false;

            int numItems = SelectedItems.Count;


            // A typed array is used because the set list box accepts a drop only when Photo[] data
            // is present.
            selectedPhotos = new Photo[numItems];

            for (int i = 0; i < numItems; i++)
            {
                selectedPhotos[i] = (Photo)SelectedItems[i];
            }
              
            

            // Offers only Copy. With Move not allowed, UpdateEffects takes its last branch, so
            // targets using it show Copy whatever the Ctrl key.
            DragDrop.DoDragDrop(this, selectedPhotos, DragDropEffects.Copy);
        }


        /// <summary>
        /// The event is marked handled only when Copy or Move is allowed, so the bubbling DragOver
        /// that follows arrives already handled.
        /// </summary>
        private void PhotoGrid_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (!UpdateEffects(e))
            {
                return;
            }

            e.Handled = true;
        }


        /// <summary>
        /// Sets the effect and marks the drop handled, but adds nothing to this list.
        /// </summary>
        private void PhotoGrid_PreviewDrop(object sender, DragEventArgs e)
        {
            if (!UpdateEffects(e))
            {
                return;
            }

            e.Handled = true;
        }

        private void PhotoGrid_PreviewDragEnter(object sender, DragEventArgs e)
        {
            UpdateEffects(e);
        }

        /// <summary>
        /// Chooses the drag effect from the allowed effects and the Ctrl key. It returns false,
        /// with Effects set to None, when neither Copy nor Move is allowed.
        /// </summary>
        private bool UpdateEffects(DragEventArgs e)
        {
            if (((e.AllowedEffects & DragDropEffects.Copy) == 0) &&
                ((e.AllowedEffects & DragDropEffects.Move) == 0))
            {
                e.Effects = DragDropEffects.None;
                return false;
            }

            if (((e.AllowedEffects & DragDropEffects.Copy) != 0) &&
                ((e.AllowedEffects & DragDropEffects.Move) != 0))
            {
                // When both are allowed, holding Ctrl gives Copy and otherwise the effect is Move.
                if ((e.KeyStates & DragDropKeyStates.ControlKey) != 0)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }
            }
            else
            {
                // When exactly one is allowed, that one is kept. For example, Copy|Link gives
                // Copy.
                e.Effects = e.AllowedEffects & (DragDropEffects.Copy | DragDropEffects.Move);
            }

            return true;
        }


    }
    

  
}

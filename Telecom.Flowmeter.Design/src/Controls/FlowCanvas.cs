/*
 * Draws a stream of arrow shapes that slide across a tilted strip sized and placed as percentages
 * of its parent. On Loaded it builds a scale, rotate and translate transform group and starts a
 * one-second timer; each tick adds one arrow path and animates it from left to right, removing it
 * when the animation ends. Resizing the parent clears the arrows in flight and recomputes the size
 * and offset, and Unloaded stops the timer and releases the parent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Telecom.Flowmeter.Design.Extensions;

namespace Telecom.Flowmeter.Design.Controls
{
    class FlowCanvas : Canvas
    {
        public static readonly DependencyProperty TranslateXProperty = DependencyProperty.Register("TranslateX", typeof(double), typeof(FlowCanvas));

        public static readonly DependencyProperty TranslateYProperty = DependencyProperty.Register("TranslateY", typeof(double), typeof(FlowCanvas));

        /// <summary>
        /// Mirrors the strip by flipping ScaleX on the existing ScaleTransform. Before Loaded has
        /// built the transform group the callback does nothing, and Loaded reads Reverse itself
        /// when it builds the group.
        /// </summary>
        public static readonly DependencyProperty ReverseProperty = DependencyProperty.Register("Reverse", typeof(bool), typeof(FlowCanvas), new PropertyMetadata((s, e) =>
        {
            var control = s as FlowCanvas;
            var transform = control.RenderTransform;
            var scaleTransform = control.GetTransform<ScaleTransform>(control);
            if (scaleTransform == null)
            {
                return;
            }
            if (control.Reverse)
            {
                scaleTransform.ScaleX = -1;
            }
            else
            {
                scaleTransform.ScaleX = 1;

            }
        }));
        private double _durationFlow;
        private DispatcherTimer _flowTimer;
        private FrameworkElement _sizeParent;

        public FlowCanvas()
        {
            // In the designer the control skips clipping and the Loaded and Unloaded hooks, so no
            // timer or arrows run there.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Clipping hides arrows while they are still left of the strip or already past its
            // right edge.
            ClipToBounds = true;

            Loaded += FlowCanvas_Loaded;
            Unloaded += FlowCanvas_Unloaded;
        }

        private void FlowCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded stays attached, so a later reload rebuilds the timer and the transforms.
            if (_flowTimer != null)
            {
                // Without stopping, the timer would keep adding arrow paths to a canvas that is no
                // longer shown.
                _flowTimer.Stop();
                _flowTimer = null;
            }
            if (_sizeParent != null)
            {
                _sizeParent.SizeChanged -= Parent_SizeChanged;
                _sizeParent = null;
            }
        }

        private void FlowCanvas_Loaded(object sender, RoutedEventArgs e)
        {

            // The parent must be a FrameworkElement that already has a width when Loaded fires.
            _durationFlow = GetDuration();

            // This DispatcherTimer overload starts the timer at once, so one arrow is spawned
            // every second from here on.
            _flowTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background, FlowTick, DispatcherExtension.Dispatcher);
            var parent = Parent as FrameworkElement;
            parent.SizeChanged += Parent_SizeChanged;
            _sizeParent = parent;

            // TranslateX and TranslateY are percentages of the parent size; for a parent of 800 by
            // 400 and TranslateX 10, the shift is 8 times 10, that is 80 pixels.
            var ratioWidth = parent.ActualWidth / 100;
            var ratioHeight = parent.ActualHeight / 100;
            // The centre origin makes the mirror and the 20.5 degree rotation turn about the
            // middle of the strip; the translate comes last so it moves the rotated strip along
            // the parent's axes.
            RenderTransformOrigin = new Point(0.5, 0.5);
            if (Reverse)
            {
                RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection{
                    new ScaleTransform(-1,1),
                    new RotateTransform(20.5),
                    new TranslateTransform(ratioWidth * TranslateX,ratioHeight * TranslateY)}
                };
            }
            else
            {
                RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection{
                    new ScaleTransform(1,1),
                    new RotateTransform(20.5),
                    new TranslateTransform(ratioWidth * TranslateX,ratioHeight * TranslateY)}
                };
            }

            // The strip is 14% of the parent's height and 60% of its width, for example 56 by 480
            // in an 800 by 400 parent.
            this.Height = ratioHeight * 14;
            this.Width = ratioWidth * 60;
        }

        private double GetDuration()
        {
            var parent = Parent as FrameworkElement;
            // Arrow travel time in seconds is 10000 divided by the parent width, so a parent 500
            // wide gives 20 seconds and a parent 1000 wide gives 10.
            return 100 / parent.ActualWidth * 100;
        }

        private void FlowTick(object sender, EventArgs e)
        {
            // The arrow geometry fits a 40 by 30 box; it starts at 60% of the strip height and
            // grows to 90%, for example with Height 56 from about 1.12 to 1.68 times.
            var scaleRatio = Height / 30 * 0.6;
            var translateRatio = Height / 30 * 0.9;
            var flowPath = new Path()
            {
                Fill = new LinearGradientBrush(Color.FromArgb(0, 0, 139, 208), Color.FromArgb(50, 0, 139, 208), new Point(0, 0.5), new Point(1, 0.5)),
                RenderTransformOrigin = new Point(1, 0.5),
                Data = Geometry.Parse("M0,7.5 L25,7.5 L25,0 L40,15 L25,30 L25,22.5 L0,22.5 Z"),
                RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new ScaleTransform(scaleRatio,scaleRatio),
                        new TranslateTransform(-40, Height / 2-15)
                }
                }
            };

            Children.Add(flowPath);

            // The property paths rely on the ScaleTransform being Children[0] and the
            // TranslateTransform Children[1]; the X target adds the grown arrow length so the
            // arrow fully leaves past the right edge.
            var sb = ApplyAnimation(flowPath, new DoubleAnimation(Width + 40 * translateRatio, TimeSpan.FromSeconds(_durationFlow)), new PropertyPath("RenderTransform.Children[1].X"));
            ApplyAnimation(flowPath, sb, new DoubleAnimation(translateRatio, TimeSpan.FromSeconds(_durationFlow)), new PropertyPath("RenderTransform.Children[0].ScaleX"));
            ApplyAnimation(flowPath, sb, new DoubleAnimation(translateRatio, TimeSpan.FromSeconds(_durationFlow)), new PropertyPath("RenderTransform.Children[0].ScaleY"));

            // Removing each finished arrow keeps Children from growing by one path every second.
            sb.Completed += (object s, EventArgs arg) =>
            {
                Children.Remove(flowPath);
            };
            sb.Begin();
        }

        /// <summary>
        /// Starts a new storyboard with one animation aimed at the element; the overload below adds
        /// more animations to it, so all three run together and share one Completed event.
        /// </summary>
        private Storyboard ApplyAnimation(FrameworkElement element, AnimationTimeline timeLine, PropertyPath propertyPath)
        {
            var sb = new Storyboard();
            Storyboard.SetTarget(timeLine, element);
            Storyboard.SetTargetProperty(timeLine, propertyPath);
            sb.Children.Add(timeLine);
            return sb;
        }

        private Storyboard ApplyAnimation(FrameworkElement element, Storyboard storyBoard, AnimationTimeline timeLine, PropertyPath propertyPath)
        {
            Storyboard.SetTarget(timeLine, element);
            Storyboard.SetTargetProperty(timeLine, propertyPath);
            storyBoard.Children.Add(timeLine);
            return storyBoard;
        }

        private void Parent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Arrows in flight were sized for the old parent, so they are dropped rather than
            // rescaled.
            Children.Clear();
            _durationFlow = GetDuration();
            var parent = Parent as FrameworkElement;
            var ratioWidth = e.NewSize.Width / 100;
            var ratioHeight = e.NewSize.Height / 100;
            var renderTransform = RenderTransform;
            // This needs the transform group built in Loaded; the new offset uses the same
            // percentage rule as Loaded, based on the new parent size.
            var translateTransform = this.GetTransform<TranslateTransform>();
            translateTransform.X = ratioWidth * TranslateX;
            translateTransform.Y = ratioHeight * TranslateY;
            this.Height = ratioHeight * 14;
            this.Width = ratioWidth * 60;
        }

        /// <summary>
        /// Matches the exact type only, not subclasses, and returns the first match or null when
        /// the render transform is not a TransformGroup.
        /// </summary>
        private T GetTransform<T>() where T : Transform
        {
            var transformGroup = RenderTransform as TransformGroup;
            if (transformGroup == null)
                return null;

            return transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T))
                as T;
        }

        /// <summary>
        /// Same lookup on any element; the static Reverse callback uses this form on the instance
        /// it receives.
        /// </summary>
        private T GetTransform<T>(FrameworkElement element) where T : Transform
        {
            var transformGroup = element.RenderTransform as TransformGroup;
            if (transformGroup == null)
                return null;

            return transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T))
                as T;
        }

        public double TranslateX
        {
            get { return (double)GetValue(TranslateXProperty); }
            set { SetValue(TranslateXProperty, value); }
        }

        public double TranslateY
        {
            get { return (double)GetValue(TranslateYProperty); }
            set { SetValue(TranslateYProperty, value); }
        }

        public bool Reverse
        {
            get { return (bool)GetValue(ReverseProperty); }
            set { SetValue(ReverseProperty, value); }
        }
    }
}

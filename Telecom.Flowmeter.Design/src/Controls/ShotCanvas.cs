/*
 * Animates a beam shot inside a small clipped canvas. The canvas is sized and placed as
 * percentages of its parent and rotated, and an ellipse travels across it while fading ghost
 * ellipses are dropped behind it. Loaded builds the canvas transform, sizes the canvas and can
 * fire the first shot. Shot creates the beam and its storyboard: the storyboard's ticks spawn
 * ghosts, and its completion clears the canvas and raises ShotCompleted. A parent resize detaches
 * the running storyboard, clears everything, recomputes size, duration and position, and restarts
 * the shot when FirstShot is set.
 */
namespace Telecom.Flowmeter.Design.Controls
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;

    internal class ShotCanvas : Canvas
    {
        #region Свойства

        /// <summary>
        /// TranslateX and TranslateY are percentages of the parent's size, Reverse mirrors the
        /// canvas horizontally, and FirstShot starts a shot on load and after every parent resize;
        /// none has a change callback.
        /// </summary>
        public static readonly DependencyProperty TranslateXProperty = DependencyProperty.Register("TranslateX", typeof(double), typeof(ShotCanvas));
        public static readonly DependencyProperty TranslateYProperty = DependencyProperty.Register("TranslateY", typeof(double), typeof(ShotCanvas));
        public static readonly DependencyProperty ReverseProperty = DependencyProperty.Register("Reverse", typeof(bool), typeof(ShotCanvas));
        public static readonly DependencyProperty FirstShotProperty = DependencyProperty.Register("FirstShot", typeof(bool), typeof(ShotCanvas));
        /// <summary>
        /// Raised after a beam animation completes and the canvas is cleared; a shot cut short by a
        /// parent resize does not raise it, because its handlers are detached.
        /// </summary>
        public event EventHandler ShotCompleted;

        #region Поля и свойства

        /// <summary>
        /// Storyboard ticks since the last ghost; a ghost is added on every twentieth tick.
        /// </summary>
        private int _intervalGhost = 0;

        private Ellipse _beam;

        private Storyboard _beamStoryBoard;

        private TimeSpan _duration;

        /// <summary>
        /// Kept so Unloaded detaches from the same element that Loaded subscribed to.
        /// </summary>
        private FrameworkElement _sizeParent;

        #endregion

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

        public bool FirstShot
        {
            get { return (bool)GetValue(FirstShotProperty); }
            set { SetValue(FirstShotProperty, value); }
        }


        #endregion

        #region Конструкторы

        public ShotCanvas()
            : base()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Clips the beam and the ghosts, which grow to twice their size, to the canvas
            // rectangle.
            ClipToBounds = true;

            Loaded += ShotCanvas_Loaded;
            Unloaded += ShotCanvas_Unloaded;
        }

        private void ShotCanvas_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_sizeParent == null)
                return;

            _sizeParent.SizeChanged -= Parent_SizeChanged;
            _sizeParent = null;
        }

        private void ShotCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // The parent is read again on every load and is assumed to be a FrameworkElement.
            var parent = Parent as FrameworkElement;
            parent.SizeChanged += Parent_SizeChanged;
            _sizeParent = parent;
            var w = parent.ActualWidth / 100;
            var h = parent.ActualHeight / 100;

            // Transforms apply in order about the canvas centre: mirror when Reverse is set,
            // rotate by −34 degrees, then move by TranslateX and TranslateY percent of the parent.
            RenderTransformOrigin = new Point(0.5, 0.5);
            if (Reverse)
                RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new ScaleTransform(-1, 1),
                        new RotateTransform(-34),
                        new TranslateTransform(w*TranslateX, h*TranslateY)
                    }
                };
            else
                RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new ScaleTransform(1, 1),
                        new RotateTransform(-34),
                        new TranslateTransform(w*TranslateX, h*TranslateY)
                    }
                };
            // The canvas is 9.5% of the parent's width and 5% of its height, so a 1000×600 parent
            // gives 95×30.
            Height = h * 5;
            Width = w * 9.5;

            _duration = GetDuration(Width);

            // Without FirstShot nothing moves until Shot is called from outside.
            if (FirstShot)
                Shot();
        }


        #endregion

        #region Методы

        /// <summary>
        /// Detaches the running storyboard so its later ticks and completion neither add ghosts nor
        /// raise ShotCompleted; the storyboard is not stopped, but clearing Children removes its
        /// beam.
        /// </summary>
        private void Parent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _intervalGhost = 0;
            if (_beamStoryBoard != null)
            {
                _beamStoryBoard.Completed -= BeamStoryBoard_Completed;
                _beamStoryBoard.CurrentTimeInvalidated -= Storyboard_CurrentTimeInvalidated;
            }

            Children.Clear();
            double w = e.NewSize.Width / 100;
            double h = e.NewSize.Height / 100;

            // Only the translation is updated; the mirror and rotation stay as Loaded built them.
            var translateTransform = GetTransform<TranslateTransform>();
            Height = h * 5;
            Width = w * 9.5;
            _duration = GetDuration(Width);
            translateTransform.X = w * TranslateX;
            translateTransform.Y = h * TranslateY;
            if (FirstShot)
                Shot();
        }

        /// <summary>
        /// Duration grows with width at 0.016 s per pixel, so the beam always moves about 62.5
        /// pixels per second; a 95-pixel canvas gives 1.52 s.
        /// </summary>
        private TimeSpan GetDuration(double width)
        {
            return TimeSpan.FromSeconds(width / 100 * 1.6);
        }


        /// <summary>
        /// Replaces any beam or ghosts on the canvas. The beam is a third of the canvas height tall
        /// and a fifth wide, centred vertically: a 30-pixel canvas gives about 9.68 by 6 with a Y
        /// offset of about 10.16.
        /// </summary>
        public void Shot()
        {
            _beam = new Ellipse
            {
                Height = (Height) / 3.1,
                Width = (Height) / 5,
                Stroke = new SolidColorBrush(Color.FromRgb(139, 241, 253)),
                StrokeThickness = 2
            };
            // Scale must stay at index 0 and translation at index 1, because the property path
            // below animates Children[1].X.
            _beam.RenderTransform = new TransformGroup
            {
                Children = new TransformCollection
                {
                    new ScaleTransform(1, 1),
                    new TranslateTransform(0, Height / 2 - _beam.Height / 2)
                }
            };
            Children.Clear();
            Children.Add(_beam);
            // The animation has only a To value, so X runs from its base value 0 to the canvas
            // width over _duration.
            _beamStoryBoard = ApplyAnimation(_beam, new DoubleAnimation(Width, _duration), new PropertyPath("RenderTransform.Children[1].X"));
            // Both handlers are attached before Begin, so no tick or completion is missed.
            _beamStoryBoard.CurrentTimeInvalidated += Storyboard_CurrentTimeInvalidated;
            _beamStoryBoard.Completed += BeamStoryBoard_Completed;
            _beamStoryBoard.Begin();
        }

        /// <summary>
        /// The tick handler is removed first, so no ghost is added after the beam and ghosts are
        /// cleared.
        /// </summary>
        private void BeamStoryBoard_Completed(object sender, EventArgs e)
        {
            _beamStoryBoard.CurrentTimeInvalidated -= Storyboard_CurrentTimeInvalidated;
            Children.Clear();
            ShotCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counts clock invalidations, so the ghost spacing follows how often the clock ticks, not
        /// elapsed time.
        /// </summary>
        private void Storyboard_CurrentTimeInvalidated(object sender, EventArgs e)
        {
            _intervalGhost++;
            if (_intervalGhost == 20)
            {
                // Reads the beam's current animated X and Y, so the ghost starts where the beam is
                // now.
                var translate = GetTransform<TranslateTransform>(_beam);

                Ellipse ghost = new Ellipse
                {
                    Height = Height / 3.1,
                    Effect = new BlurEffect
                    {
                        Radius = 1,
                        KernelType = KernelType.Gaussian
                    },
                    Width = Height / 5,
                    RenderTransformOrigin = new Point(0.5, 0.5),
                    Stroke = new SolidColorBrush(Color.FromRgb(54, 129, 169)),
                    StrokeThickness = 1
                };

                ghost.RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new ScaleTransform(1, 1),
                        new TranslateTransform(translate.X, translate.Y)
                    }
                };
                // Four animations share one storyboard and start with one Begin: the ghost doubles
                // in size over _duration, fades to opacity 0 over _duration / 1.1 and blurs to
                // radius 5 over _duration / 1.2. Ghosts stay in Children until the next clear.
                var storyBoard = ApplyAnimation(ghost, new DoubleAnimation(2, _duration), new PropertyPath("RenderTransform.Children[0].ScaleX"));
                ApplyAnimation(ghost, storyBoard, new DoubleAnimation(2, _duration), new PropertyPath("RenderTransform.Children[0].ScaleY"));
                ApplyAnimation(ghost, storyBoard, new DoubleAnimation(0, TimeSpan.FromMilliseconds(_duration.TotalMilliseconds / 1.1)), new PropertyPath(OpacityProperty));
                ApplyAnimation(ghost, storyBoard, new DoubleAnimation(5, TimeSpan.FromMilliseconds(_duration.TotalMilliseconds / 1.2)), new PropertyPath("(UIElement.Effect).(BlurEffect.Radius)"));
                storyBoard.Begin();
                Children.Add(ghost);
                _intervalGhost = 0;
            }
        }

        /// <summary>
        /// Returns the first transform whose runtime type is exactly T, or null if RenderTransform
        /// is not a TransformGroup.
        /// </summary>
        private T GetTransform<T>() where T : Transform
        {
            if (!(this.RenderTransform is TransformGroup transformGroup))
                return null;

            return (T)transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T));
        }

        /// <summary>
        /// Used to read the beam's TranslateTransform.
        /// </summary>
        private T GetTransform<T>(FrameworkElement element) where T : Transform
        {
            if (!(element.RenderTransform is TransformGroup transformGroup))
                return null;

            return (T)transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T));
        }

        /// <summary>
        /// Wraps one timeline, targeted at the element and path, in a new storyboard that is not
        /// yet started.
        /// </summary>
        private Storyboard ApplyAnimation(FrameworkElement element, AnimationTimeline timeLine, PropertyPath propertyPath)
        {
            Storyboard storyBoard = new Storyboard();

            Storyboard.SetTarget(timeLine, element);
            Storyboard.SetTargetProperty(timeLine, propertyPath);

            storyBoard.Children.Add(timeLine);

            return storyBoard;
        }

        /// <summary>
        /// Adds another timeline to an existing storyboard, so the same Begin call starts it.
        /// </summary>
        private Storyboard ApplyAnimation(FrameworkElement element, Storyboard storyBoard, AnimationTimeline timeLine, PropertyPath propertyPath)
        {
            Storyboard.SetTarget(timeLine, element);
            Storyboard.SetTargetProperty(timeLine, propertyPath);

            storyBoard.Children.Add(timeLine);

            return storyBoard;
        }
        #endregion
    }
}

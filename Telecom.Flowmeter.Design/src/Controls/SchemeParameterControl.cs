/*
 * Places and scales a content control over a scheme in proportion to the main window and to its
 * parent. At runtime the constructor maximizes the main window and installs a TransformGroup
 * holding a TranslateTransform. Loaded records the window size as the reference and inserts a
 * ScaleTransform ahead of the translation. Later, main window resizes set the scale to the current
 * size over the reference size. Parent resizes place the control at TranslateX and TranslateY,
 * read as percentages of the parent.
 */
namespace Telecom.Flowmeter.Design.Controls
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;

    public class SchemeParameterControl : ContentControl
    {
        #region Поля и свойства

        /// <summary>
        /// Both values are percentages of the parent's width and height, not pixels; with no change
        /// callback they take effect only on the next parent resize.
        /// </summary>
        public static readonly DependencyProperty TranslateXProperty = DependencyProperty.Register("TranslateX", typeof(double), typeof(SchemeParameterControl));
        public static readonly DependencyProperty TranslateYProperty = DependencyProperty.Register("TranslateY", typeof(double), typeof(SchemeParameterControl));

        public double TranslateX
        {
            get
            {
                return (double)GetValue(TranslateXProperty);
            }
            set
            {
                SetValue(TranslateXProperty, value);
            }
        }

        public double TranslateY
        {
            get
            {
                return (double)GetValue(TranslateYProperty);
            }
            set
            {
                SetValue(TranslateYProperty, value);
            }
        }

        #endregion

        #region Конструкторы

        public SchemeParameterControl()
            : base()
        {
            // Работает только в рантайме.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Включим максимизацию окна при работе с контролом.
            if (Application.Current.MainWindow.WindowState != WindowState.Maximized)
                Application.Current.MainWindow.WindowState = WindowState.Maximized;

            // Loaded and Unloaded attach and detach the main window's SizeChanged handler, so a
            // control that is unloaded and loaded again keeps a single handler.
            Loaded += SchemeParameterControl_Loaded;
            Unloaded += SchemeParameterControl_Unloaded;
            // Origin (0,1) is the bottom-left corner, so the ScaleTransform added on Loaded grows
            // and shrinks the control around that corner.
            RenderTransformOrigin = new Point(0, 1);
            // The group starts with the translation only; Loaded inserts the scale at index 0 so
            // scaling is applied before the translation.
            RenderTransform =
                new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new TranslateTransform(0, 0)
                    }
                };
        }

        /// <summary>
        /// Only the main window handler is removed here; the parent's SizeChanged handler added in
        /// OnApplyTemplate stays attached.
        /// </summary>
        private void SchemeParameterControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.SizeChanged -= MainWindow_SizeChanged;
        }

        /// <summary>
        /// Подпись на событие 
        /// </summary>
        private void SchemeParameterControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Размер окна в полноэкранном режиме
            _fullScreenW = Application.Current.MainWindow.RenderSize.Width;
            // The size at load time becomes the scale-1 reference: a 1600×900 reference and a
            // later 800×450 window give ScaleX and ScaleY of 0.5.
            _fullScreenH = Application.Current.MainWindow.RenderSize.Height;
            // A scale left from an earlier load is removed first, so repeated loads never stack
            // two ScaleTransforms in the group.
            var previousScale = GetTransform<ScaleTransform>();
            if (previousScale != null)
                ((TransformGroup)RenderTransform).Children.Remove(previousScale);
            ((TransformGroup)RenderTransform).Children.Insert(0, new ScaleTransform(GetScaleW(), GetScaleH()));
            Application.Current.MainWindow.SizeChanged += MainWindow_SizeChanged;
        }

        #endregion

        #region Методы

        /// <summary>
        /// In design mode it returns before base.OnApplyTemplate runs; without a FrameworkElement
        /// parent the control is never positioned by percentage.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            base.OnApplyTemplate();

            var parent = this.Parent as FrameworkElement;

            if (parent == null) return;

            parent.SizeChanged += Parent_SizeChanged;
        }

        #region Анимация

        #region Поля и свойства

        /// <summary>
        /// Reference window size, null until Loaded; while null both scale factors are 1.
        /// </summary>
        private double? _fullScreenW;
        private double? _fullScreenH;

        #endregion

        #region Методы

        /// <summary>
        /// Коэффициент изменения ширины
        /// </summary>
        /// <returns></returns>
        private double GetScaleW()
        {
            if (_fullScreenW.HasValue)
                return Application.Current.MainWindow.RenderSize.Width / _fullScreenW.Value;

            return 1;
        }

        /// <summary>
        /// Коэффициент изменения высоты
        /// </summary>
        /// <returns></returns>
        private double GetScaleH()
        {
            // Guarded by the width reference, which Loaded sets together with the height one.
            if (_fullScreenW.HasValue)
                return Application.Current.MainWindow.RenderSize.Height / _fullScreenH.Value;

            return 1;
        }

        /// <summary>
        /// Updates the existing ScaleTransform in place; if the group holds none, the resize is
        /// ignored.
        /// </summary>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var scaleTransform = GetTransform<ScaleTransform>(this);
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = GetScaleW();
                scaleTransform.ScaleY = GetScaleH();
            }
        }

        private void Parent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // One percent of the parent's new size. A 800×600 parent with TranslateX 25 and
            // TranslateY 50 gives X = 200 and Y = 300 − ActualHeight, which puts the control's
            // bottom edge on the 50% line.
            double w = e.NewSize.Width / 100;
            double h = e.NewSize.Height / 100;

            TranslateTransform translateTransform = GetTransform<TranslateTransform>();
            if (translateTransform != null)
            {
                translateTransform.X = w * TranslateX;
                translateTransform.Y = h * TranslateY - ActualHeight;
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so derived transform types are skipped; returns null
        /// when RenderTransform is not a TransformGroup.
        /// </summary>
        private T GetTransform<T>() where T : Transform
        {
            if (!(this.RenderTransform is TransformGroup transformGroup))
                return null;

            return (T)transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T));
        }

        private T GetTransform<T>(FrameworkElement control) where T : Transform
        {
            if (!(control.RenderTransform is TransformGroup transformGroup))
                return null;

            return (T)transformGroup.Children.FirstOrDefault(d => d.GetType() == typeof(T));
        }
        #endregion
        #endregion

        #endregion
    }
}

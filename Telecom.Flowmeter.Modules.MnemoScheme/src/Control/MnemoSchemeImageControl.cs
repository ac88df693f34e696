/*
 * Shows an animated device scheme picture in the control's PART_Image template part. Once the
 * template is applied and both DeviceType and HeadType are set, it builds a Scheme from the
 * settings service, the two types, Path and IsCross. It reads that scheme's GIF stream
 * asynchronously, wraps the result in an Animator, plays it and sets the picture as the image's
 * Source. The animator is disposed when the image unloads and rebuilt when it loads again. A
 * shared build counter makes a slower, older build discard its result. Path and IsCross are only
 * read at the next build.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonServiceLocator;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.MnemoScheme.Decoding;
using Telecom.Flowmeter.Modules.MnemoScheme.Shemes;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Control
{
    /// <summary>
    /// Элемент отображения анимированной мнемосхемы прибора
    /// </summary>
    [TemplatePart(Name = "PART_Image", Type = typeof(Image))]
    internal class MnemoSchemeImageControl : System.Windows.Controls.Control
    {
        #region Поля

        /// <summary>
        /// Template image that displays the animator's picture. It stays null until OnApplyTemplate
        /// finds a PART_Image Image, so every build path checks it first.
        /// </summary>
        private Image _partImage;

        /// <summary>
        /// Number of the latest animator build; an older build that finishes later is discarded.
        /// </summary>
        private int _animatorBuild;

        #endregion

        /// <summary>
        /// A change to the device type starts a build, but only once the head type is also set and
        /// the control is not in the designer.
        /// </summary>
        public static readonly DependencyProperty DeviceTypeProperty =
            DependencyProperty.RegisterAttached(nameof(DeviceType),
                typeof(DeviceTypeEnum?),
                typeof(MnemoSchemeImageControl),
                new PropertyMetadata(null, DeviceTypeChanged));

        public static readonly DependencyProperty IsCrossProperty =
            DependencyProperty.RegisterAttached(nameof(IsCross),
                typeof(bool),
                typeof(MnemoSchemeImageControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to 2. Changing it starts no build; the value is passed to Scheme at the next
        /// build.
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.RegisterAttached(nameof(Path),
                typeof(int),
                typeof(MnemoSchemeImageControl),
                new PropertyMetadata(2));

        /// <summary>
        /// A change to the head type starts a build under the same conditions as a device type
        /// change.
        /// </summary>
        public static readonly DependencyProperty HeadTypeProperty =
            DependencyProperty.RegisterAttached(nameof(HeadType),
                typeof(HeadTypeEnum?),
                typeof(MnemoSchemeImageControl),
                new PropertyMetadata(null, HeadTypeChanged));

        /// <summary>
        /// The CLR ImageSource property below returns the current animator's picture and never
        /// reads this registered value.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.RegisterAttached(nameof(ImageSource),
                typeof(DrawingImage),
                typeof(MnemoSchemeImageControl));

        #region Конструкторы

        public MnemoSchemeImageControl()
        {
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Аниматор
        /// </summary>
        private Animator AnimatorCore { get; set; }

        /// <summary>
        /// Картинка
        /// </summary>
        public DrawingImage ImageSource => AnimatorCore?.ImageSource;

        /// <summary>
        /// Пересечение
        /// </summary>
        public bool IsCross
        {
            get => (bool)GetValue(IsCrossProperty);
            set => SetValue(IsCrossProperty, value);
        }

        /// <summary>
        /// Путь
        /// </summary>
        public int Path
        {
            get => (int)GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }

        /// <summary>
        /// Тип головы
        /// </summary>
        public HeadTypeEnum? HeadType
        {
            // The as-cast gives null when the value is unset or of another type, and the build
            // paths check for that null.
            get => GetValue(HeadTypeProperty) as HeadTypeEnum?;
            set => SetValue(HeadTypeProperty, value);
        }

        /// <summary>
        /// Тип прибора
        /// </summary>
        public DeviceTypeEnum? DeviceType
        {
            get => GetValue(DeviceTypeProperty) as DeviceTypeEnum?;
            set => SetValue(DeviceTypeProperty, value);
        }

        /// <summary>
        /// Создает аниматор для образца
        /// </summary>
        private async Task CreateAnimatorAsync()
        {
            // Example: builds 1 and 2 both start; build 1 finishes after 2 was issued, so 1 != 2
            // and its animator is disposed instead of shown.
            var build = ++_animatorBuild;
            // The old animator is released before the await, so it stops while the new GIF is
            // read.
            AnimatorCore?.Dispose();
            AnimatorCore = null;
            // Value throws if DeviceType or HeadType is null; the property callbacks and
            // OnApplyTemplate check both before calling InitAnimation.
            var animator = await CreateAnimatorAsync(DeviceType.Value, HeadType.Value, Path, IsCross);
            if (build != _animatorBuild)
            {
                animator.Dispose();
                return;
            }
            AnimatorCore?.Dispose();
            AnimatorCore = animator;
            AnimatorCore.Play();
            // Source is set directly because ImageSource is not a bound value; it now returns the
            // new animator's picture.
            _partImage.Source = ImageSource;
        }
        #endregion

        #region Методы

        /// <summary>
        /// Вызов при применении шаблона
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Обязательно вызываем при применении шаблона
            base.OnApplyTemplate();
            // The designer gets no part lookup and no animation.
            if (IsInDesignMode(this))
            {
                return;
            }

            // Подключаем ярлыки шаблона если они имеются
            if (_partImage == null)
            {
                // The part is looked up only once, even if the template is applied again.
                _partImage = GetTemplateChild("PART_Image") as Image;
            }
            if (DeviceType == null)
            {
                return;
            }

            if (HeadType == null)
            {
                return;
            }
            InitAnimation();
        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Вызов при выгрузке образца
        /// </summary>
        private void PartImage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each load or unload subscription is used once; the load subscription is attached
            // again here so the picture is rebuilt when the image returns to the tree.
            _partImage.Unloaded -= PartImage_Unloaded;
            _partImage.Loaded -= PartImage_Loaded;
            // Removing before adding keeps a single Loaded handler attached however often the
            // image unloads.
            _partImage.Loaded += PartImage_Loaded;
            // A build still reading its GIF is discarded when it finishes.
            ++_animatorBuild;
            // Nothing is held when no build has finished since the last unload.
            if (null == AnimatorCore)
            {
                return;
            }

            AnimatorCore?.Dispose();
            AnimatorCore = null;
        }

        /// <summary>
        /// Вызов при загрузке образца 
        /// </summary>
        private void PartImage_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded is detached so a later load does not start a second build until an unload
            // re-arms it.
            _partImage.Loaded -= PartImage_Loaded;
            _partImage.Unloaded += PartImage_Unloaded;
            // The task is not awaited, so this handler returns before the GIF is read.
            CreateAnimatorAsync();
        }

        /// <summary>
        /// Тип прибора изменился
        /// </summary>
        private static void DeviceTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered as attached, so it can be set on other elements; for
            // those the cast gives null and nothing happens.
            var control = sender as MnemoSchemeImageControl;
            if (null == control || IsInDesignMode(sender))
            {
                return;
            }

            if (control.DeviceType == null)
            {
                return;
            }

            if (control.HeadType == null)
            {
                return;
            }
            control.InitAnimation();
        }

        /// <summary>
        /// Тип головы изменился
        /// </summary>
        private static void HeadTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Same gating as DeviceTypeChanged: both types must be set before a build.
            var control = sender as MnemoSchemeImageControl;
            if (null == control || IsInDesignMode(sender))
            {
                return;
            }

            if (control.DeviceType == null)
            {
                return;
            }

            if (control.HeadType == null)
            {
                return;
            }
            control.InitAnimation();
        }
        #endregion

        #region Вспомогательные

        /// <summary>
        /// Инициализация гифа при загрузке 
        /// </summary>
        private void InitAnimation()
        {
            // Before the template is applied there is no image; OnApplyTemplate calls this again
            // once the part is found.
            if (_partImage == null)
            {
                return;
            }

            // An image already in the tree builds at once and watches for unload.
            if (_partImage.IsLoaded)
            {
                _partImage.Unloaded += PartImage_Unloaded;
                CreateAnimatorAsync();
                return;
            }
            // Otherwise the build waits for the image's Loaded event. Removing first avoids two
            // handlers when both types change before loading.
            _partImage.Loaded -= PartImage_Loaded;
            _partImage.Loaded += PartImage_Loaded;
        }

        /// <summary>
        /// Создает аниматор для схемы прибора
        /// </summary>
        private static async Task<Animator> CreateAnimatorAsync(DeviceTypeEnum deviceType, HeadTypeEnum headType, int path, bool isCross)
        {
            // The settings service is resolved from the service locator on every build.
            var settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
            var scheme = new Scheme(settingsService, deviceType, headType, isCross, path);
            // The scheme's GIF stream is read into a GifDataStream before the Animator is made, so
            // the Animator gets the decoded data together with the scheme.
            return scheme == null
                ? throw new Exception("Ошибка в конфигурации прибора, мнемосхемма в данном режиме не поддерживается.")
                : new Animator(scheme, await GifDataStream.ReadAsync(scheme.GetStream()));
        }

        /// <summary>
        /// Признак что работа идет в дизайнере
        /// </summary>
        private static bool IsInDesignMode(DependencyObject obj)
        {
            // Returns true when the control is hosted by a XAML designer.
            return DesignerProperties.GetIsInDesignMode(obj);
        }

        #endregion
    }
}

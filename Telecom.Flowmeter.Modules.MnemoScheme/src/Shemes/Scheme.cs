/*
 * Selects and draws the mnemonic scheme image for a flowmeter configuration. Scheme builds a
 * SchemeAsset from device type, head type, cross flag and path. The asset maps that configuration
 * to a numeric index, uses the index to build a themed GIF URI and to crop a head image out of one
 * shared sprite sheet, and records where that head is placed. Draw paints the cropped head, while
 * GetStream opens the GIF resource once and keeps it until Dispose closes it. A configuration
 * without a mapping makes the constructor throw NotSupportedException.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Settings.Models;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Shemes
{
    internal class Scheme : IScheme, IDisposable
    {
        /// <summary>
        /// Null until the first GetStream call; from then on every call returns this same stream.
        /// </summary>
        private Stream _stream;
        private SchemeAsset _schemeAsset;
        private bool IsCross{get;}
        private HeadTypeEnum HeadType {get;}
        private DeviceTypeEnum DeviceType {get;}
        private int? Path {get;}

        /// <summary>
        /// All lookups happen here, inside the SchemeAsset constructor, so an unsupported device,
        /// head or path combination throws NotSupportedException before the Scheme exists.
        /// </summary>
        public Scheme(ISettingsService settingsService,
            DeviceTypeEnum deviceType,
            HeadTypeEnum headType,
            bool isCross,
            int path)
        {
            HeadType = headType;
            DeviceType = deviceType;
            Path = path;
            IsCross = isCross;
            _schemeAsset = new SchemeAsset(settingsService, deviceType, headType, isCross, path);
        }

        /// <summary>
        /// Places the head at RectHead, whose width and height equal the crop size in every mapping
        /// below. For example, Torich index 4 crops 203x224 and is placed at (780,199) with the
        /// same 203x224.
        /// </summary>
        public void Draw(DrawingContext drawingContext) => 
            drawingContext.DrawImage(_schemeAsset.CroppedHead, _schemeAsset.RectHead);

        /// <summary>
        /// Opens the GIF as an application resource stream on first use. A second call returns the
        /// same open stream, so its read position is wherever the previous reader left it.
        /// </summary>
        public Stream GetStream() => 
            _stream ?? (_stream = Application.GetResourceStream(_schemeAsset.GifUri).Stream);

        /// <summary>
        /// Releases the stream only if GetStream was called; otherwise there is nothing to close.
        /// </summary>
        public void Dispose()
        {
            if(_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
            }
        }
    }

    /// <summary>
    /// Resolves a device configuration into its assets: the GIF URI, the cropped head bitmap and
    /// the head's placement rectangle. Everything is computed once in the constructor, and the
    /// private setters are called only from that chain.
    /// </summary>
    internal class SchemeAsset
    {
        private ISettingsService _settingsService;
        /// <summary>
        /// Read once at construction and inserted into both path templates through string.Format,
        /// so a theme change made later does not alter this asset's URIs.
        /// </summary>
        private ThemeModel _currentTheme;
        /// <summary>
        /// {0} takes the theme and {1} the scheme index; index 7, for example, yields
        /// Images/Schemes/7.gif under the current theme's folder.
        /// </summary>
        private const string GIF_PATH = "pack://application:,,,/Telecom.Flowmeter.Design;component/Themes/{0}/Images/Schemes/{1}.gif";
        /// <summary>
        /// One sprite sheet per theme holds every head image, and GetGroppedBitmap cuts regions out
        /// of it.
        /// </summary>
        private const string HEAD_PATH = "pack://application:,,,/Telecom.Flowmeter.Design;component/Themes/{0}/Images/Schemes/set_d.png";

        public Uri GifUri { get; private set; }

        public CroppedBitmap CroppedHead { get; private set; }

        public Rect RectHead { get; private set; }

        public SchemeAsset(ISettingsService settingsService,
            DeviceTypeEnum deviceType,
            HeadTypeEnum headType,
            bool isCross,
            int path)
        {
            _settingsService = settingsService;
            _currentTheme = _settingsService.GetCurrentTheme();
            this.Init(deviceType, headType, isCross, path);
        }

        private void Init(DeviceTypeEnum deviceType, HeadTypeEnum headType, bool isCross, int path)
        {
            // GifUri is resolved first, so an unmapped configuration throws from InitGifUrl before
            // any bitmap is loaded. InitGifUrl and the configuration overload of GetHead use the
            // same device and path to index table, so the two must be edited together.
            this.GifUri = this.InitGifUrl(deviceType, isCross, path);
            this.CroppedHead = this.GetHead(deviceType, headType, isCross, path);
        }

        /// <summary>
        /// Maps the configuration to a head index, then hands off to the head-type overload. Worked
        /// case: KRC with path 2 gives index 1 when isCross is true and 2 when false, and any other
        /// KRC path falls through to the throw. SAPSAN_K and TC2003 ignore path and isCross.
        /// </summary>
        private CroppedBitmap GetHead(DeviceTypeEnum deviceType, HeadTypeEnum headType, bool isCross, int path)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.NIKA:
                {
                    switch (path)
                    {
                        case 1:
                            return this.GetHead(7, headType);
                        case 2:
                            return this.GetHead(8, headType);
                    }

                    break;
                }
                case DeviceTypeEnum.KRC:
                {
                    if (path == 2)
                    {
                        if (isCross)
                        {
                            return this.GetHead(1, headType);
                        }

                        return this.GetHead(2, headType);
                    }

                    break;
                }

                case DeviceTypeEnum.SAPSAN_M:
                {
                    // SAPSAN_M: crossed paths 4 and 8 both use index 4. Uncrossed, path 8 uses 4
                    // and path 4 uses 3. Every other path throws.
                    if (isCross)
                    {
                        if (path == 4 || path == 8)
                        {
                            return GetHead(4, headType);
                        }
                    }

                    else
                    {
                        if (path == 8)
                        {
                            return this.GetHead(4, headType);
                        }

                        if (path == 4)
                        {
                            return this.GetHead(3, headType);
                        }
                    }

                    break;
                }

                case DeviceTypeEnum.SAPSAN_K:
                {
                    return this.GetHead(11, headType);
                }

                case DeviceTypeEnum.UPSV_N:
                {
                    switch (path)
                    {
                        case 2:
                            return this.GetHead(9, headType);
                        case 3:
                            return this.GetHead(10, headType);
                    }

                    break;
                }
                case DeviceTypeEnum.TC2003:
                {
                    return this.GetHead(5, headType);
                }
            }

            throw new NotSupportedException("По данной конфигурации прибора не найдена мнемосхема.");
        }

        /// <summary>
        /// Not every head type supports every index. Limatherm has no index 4, Torich has none for
        /// 11, and TwinLimatherm has only 4, so SAPSAN_K with a Torich head, for example, throws.
        /// </summary>
        private CroppedBitmap GetHead(int index, HeadTypeEnum headType)
        {
            switch (headType)
            {
                case HeadTypeEnum.Torich:
                {
                    return this.GetTorichHead(index);
                }

                case HeadTypeEnum.Limatherm:
                {
                    return this.GetLimathermHead(index);
                }

                case HeadTypeEnum.TwinLimatherm:
                {
                    return this.GetTwinLimathermHead(index);
                }
            }

            throw new NotSupportedException("Не найден тип головы для мнемосхемы.");
        }

        private CroppedBitmap GetTwinLimathermHead(int index)
        {
            // RectHead is assigned before the crop switch, so for an unknown index the rectangle
            // lookup is what throws.
            RectHead = GetRectTwinLimatherm(index);
            switch (index)
            {
                // The twin head sits right of the Torich index 4 head: x 203 is that head's width
                // and y 247 is its top.
                case 4: return GetGroppedBitmap(203, 247, 269, 206);
            }

            throw new NotSupportedException("Не найден тип головы \"TwinLimatherm\" для мнемосхемы.");
        }
        private CroppedBitmap GetTorichHead(int index)
        {
            RectHead = GetRectTorich(index);
            switch (index)
            {
                case 1:
                case 2:
                case 3:
                    // Torich heads are stacked down the left edge of the sheet, each starting
                    // where the previous one ends: 0+247=247, 247+224=471, 471+246=717,
                    // 717+330=1047, 1047+205=1252.
                    return GetGroppedBitmap(0, 0, 224, 247);
                case 4:
                    return GetGroppedBitmap(0, 247, 203, 224);
                case 5:
                    return GetGroppedBitmap(0, 471, 222, 246);
                case 6:
                    return GetGroppedBitmap(0, 717, 299, 330);
                case 7:
                case 8:
                    return GetGroppedBitmap(0, 1047, 185, 205);
                case 9:
                case 10:
                    return GetGroppedBitmap(0, 1252, 205, 226);
                
            }

            throw new NotSupportedException("Не найден тип головы \"Torich\" для мнемосхемы.");
        }
        private CroppedBitmap GetLimathermHead(int index)
        {
            RectHead = GetRectLimatherm(index);
            switch (index)
            {
                case 1:
                case 2:
                case 3:
                    // Each Limatherm head shares the row of the Torich head with the same index
                    // and starts at that head's width, e.g. index 5 at x 222, y 471. Index 11
                    // alone sits at x 0, y 1478, which is 1252+226, below the last Torich head.
                    return GetGroppedBitmap(224, 0, 169, 173);
                case 5:
                    return GetGroppedBitmap(222, 471, 169, 173);
                case 6:
                    return GetGroppedBitmap(299, 717, 226, 232);
                case 7:
                case 8:
                    return GetGroppedBitmap(185, 1047, 141, 145);
                case 9:
                case 10:
                    return GetGroppedBitmap(205, 1252, 155, 159);
                case 11:
                    return GetGroppedBitmap(0, 1478, 226, 217);
            }

            throw new NotSupportedException("Не найден тип головы \"Limatherm\" для мнемосхемы.");
        }


        /// <summary>
        /// Position and size of each head on the scheme. Width and height repeat the crop size
        /// chosen in GetTorichHead for the same index.
        /// </summary>
        private Rect GetRectTorich(int index)
        {
            switch (index)
            {
                case 1: return new Rect(763, 169, 224, 247);
                case 2: return new Rect(758, 168, 224, 247);
                case 3: return new Rect(770, 168, 224, 247);
                case 4: return new Rect(780, 199, 203, 224);
                case 5: return new Rect(826, 171, 222, 246);
                case 6: return new Rect(1134, 112, 299, 330);
                case 7: return new Rect(350, 189, 185, 205);
                case 8: return new Rect(326, 191, 185, 205);
                case 9: return new Rect(787, 255, 205, 226);
                case 10: return new Rect(786, 257, 205, 226);
            }

            throw new NotSupportedException("Не найден тип головы \"Torich\" для мнемосхемы.");
        }
        private Rect GetRectLimatherm(int index)
        {
            switch (index)
            {
                // Indices 1 to 3 share one crop but get slightly different positions, such as
                // (791,242) versus (789,240).
                case 1: return new Rect(791, 242, 169, 173);
                case 2: return new Rect(791, 245, 169, 173);
                case 3: return new Rect(789, 240, 169, 173);
                case 5: return new Rect(849, 243, 169, 173);
                case 6: return new Rect(1163, 206, 226, 232);
                case 7: return new Rect(372, 248, 141, 145);
                case 8: return new Rect(344, 249, 141, 145);
                case 9: return new Rect(806, 324, 155, 159);
                case 10: return new Rect(805, 324, 155, 159);
                case 11: return new Rect(790, 237, 226, 217);
            }

            throw new NotSupportedException("Не найден тип головы \"Limatherm\" для мнемосхемы.");
        }
        private Rect GetRectTwinLimatherm(int index)
        {
            switch (index)
            {
                case 4: return new Rect(737, 239, 269, 206);
            }

            throw new NotSupportedException("Не найден тип головы \"TwinLimatherm\" для мнемосхемы.");
        }

        /// <summary>
        /// Each call builds a new BitmapImage from the themed sheet URI and crops it in pixel
        /// coordinates. The crop rectangle must lie within the sheet's pixel bounds.
        /// </summary>
        private CroppedBitmap GetGroppedBitmap(int x, int y, int width, int height) =>
            new CroppedBitmap(
                new BitmapImage(new Uri(string.Format(HEAD_PATH, _currentTheme), UriKind.RelativeOrAbsolute)),
                new Int32Rect(x, y, width, height));

        private Uri GetGifPath(int index) => 
            new Uri(string.Format(GIF_PATH, _currentTheme, index), UriKind.RelativeOrAbsolute);


        /// <summary>
        /// Uses the same device and path table as the configuration overload of GetHead, but
        /// returns the GIF for the index instead of a head. For example, UPSV_N path 3 gives
        /// 10.gif, and path 1 throws.
        /// </summary>
        private Uri InitGifUrl(DeviceTypeEnum deviceType, bool isCross, int path)
        {
            switch (deviceType)
            {
                case DeviceTypeEnum.NIKA:
                {
                    switch (path)
                    {
                        case 1:
                            return this.GetGifPath(7);
                        case 2:
                            return this.GetGifPath(8);
                    }

                    break;
                }
                case DeviceTypeEnum.KRC:
                {
                    if (path == 2)
                    {
                        if (isCross)
                        {
                            return this.GetGifPath(1);
                        }

                        return this.GetGifPath(2);
                    }

                    break;
                }

                case DeviceTypeEnum.SAPSAN_M:
                {
                    if (isCross)
                    {
                        if (path == 4 || path == 8)
                        {
                            return GetGifPath(4);
                        }
                    }

                    else
                    {
                        if (path == 8)
                        {
                            return this.GetGifPath(4);
                        }

                        if (path == 4)
                        {
                            return this.GetGifPath(3);
                        }
                    }

                    break;
                }

                case DeviceTypeEnum.SAPSAN_K:
                {
                    return this.GetGifPath(11);
                }

                case DeviceTypeEnum.UPSV_N:
                {
                    switch (path)
                    {
                        case 2:
                            return this.GetGifPath(9);
                        case 3:
                            return this.GetGifPath(10);
                    }

                    break;
                }
                case DeviceTypeEnum.TC2003:
                {
                    return this.GetGifPath(5);
                }
            }

            throw new NotSupportedException("По данной конфигурации прибора не найдена мнемосхема.");
        }
    }
}

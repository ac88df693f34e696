using System;
using System.IO;
using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Shemes
{
    /// <summary>
    /// Интерфейс для схемы
    /// </summary>
    internal interface IScheme : IDisposable
    {
        #region Методы

        /// <summary>
        /// Возвращает поток с картинкой формата Gif
        /// </summary>
        Stream GetStream();

        /// <summary>
        /// Отрисовка схемы
        /// </summary>
        void Draw(DrawingContext drawingContext);

        #endregion
    }
}

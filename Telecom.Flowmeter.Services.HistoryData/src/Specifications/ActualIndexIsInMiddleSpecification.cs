/*
 * Satisfied when start <= actual < current; for example start 1, current 5, actual 3.
 */
namespace Telecom.Flowmeter.Services.HistoryData.Specifications
{
    public sealed class ActualIndexIsInMiddleSpecification : BaseIndexPositionSpecification
    {
        protected override bool Expression()
        {
            return _startIndex <= _actualIndex && !(_actualIndex >= _currentIndex);
        }
    }
}

/*
 * Satisfied when current < start <= actual; for example current 2, start 8, actual 9.
 */
namespace Telecom.Flowmeter.Services.HistoryData.Specifications
{
    public sealed class StartIndexIsInMiddleSpecification : BaseIndexPositionSpecification
    {
        protected override bool Expression()
        {
            return !(_currentIndex >= _startIndex) && _startIndex <= _actualIndex;
        }
    }
}

/*
 * Satisfied when the index read after the first pass differs from the one captured before it.
 */
namespace Telecom.Flowmeter.Services.HistoryData.Specifications
{
    public sealed class ActualIndexIsChangedSpecification : BaseIndexPositionSpecification
    {
        protected override bool Expression()
        {
            return !(_actualIndex == _currentIndex);
        }
    }
}

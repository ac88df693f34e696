/*
 * Combines two specifications with a logical or. Init passes the same indexes to both parts before
 * marking itself initialised, because each part's IsSatisfiedBy throws until that part has been
 * initialised. The right part is skipped when the left part holds.
 */
namespace Telecom.Flowmeter.Services.HistoryData.Specifications
{
    public sealed class OrSpecification : BaseIndexPositionSpecification
    {
        private BaseIndexPositionSpecification _left;
        private BaseIndexPositionSpecification _right;


        public override void Init(int startIndex, int currentIndex, int actualIndex)
        {
            _left.Init(startIndex, currentIndex, actualIndex);
            _right.Init(startIndex, currentIndex, actualIndex);
            base.Init(startIndex, currentIndex, actualIndex);
        }


        public OrSpecification(BaseIndexPositionSpecification left, BaseIndexPositionSpecification right)
        {
            _left = left;
            _right = right;
        }

        protected override bool Expression()
        {
            return _left.IsSatisfiedBy() || _right.IsSatisfiedBy();
        }
    }
}

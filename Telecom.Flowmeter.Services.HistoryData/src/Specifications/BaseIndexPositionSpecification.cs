/*
 * Base for predicates over three indexes. Init stores the start, captured and re-read indexes, and
 * IsSatisfiedBy evaluates the subclass Expression on them, throwing if Init has not been called.
 * Or wraps this specification and another one into an OrSpecification.
 */
using System;

namespace Telecom.Flowmeter.Services.HistoryData.Specifications
{
    public abstract class BaseIndexPositionSpecification
    {
        protected int _startIndex;
        protected int _actualIndex;
        protected int _currentIndex;

        private bool _isInitiated;
        
        protected abstract bool Expression();

        /// <summary>
        /// The arguments come in the order start, current, actual; callers must pass the captured
        /// index second and the re-read index third.
        /// </summary>
        public virtual void Init(int startIndex, int currentIndex, int actualIndex)
        {
            _startIndex = startIndex;
            _currentIndex = currentIndex;
            _actualIndex = actualIndex;
            _isInitiated = true;
        }

        public bool IsSatisfiedBy()
        {
            if (!_isInitiated)
                throw new Exception("Specification is not prepared");
            
            return Expression();
        }

        public BaseIndexPositionSpecification Or(BaseIndexPositionSpecification specification)
        {
            return new OrSpecification(this, specification);
        }
    }
}

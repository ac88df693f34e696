/*
 * Keeps the archive reader passed to the constructor as a replaceable strategy, and the public
 * setter lets callers swap it later.
 */
using Telecom.Flowmeter.Modules.Archives.Reader;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    class ArchiveService<T>
    {
        #region Properties

        public BaseArchiveReader<T> ContextStrategy { get; set; }

        #endregion //Properties

        #region Constructors

        public ArchiveService(BaseArchiveReader<T> strategy)
        {
            ContextStrategy = strategy;
        }

        #endregion //Constructor
    }
}

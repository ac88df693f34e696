/*
 * Stores and reads device data-writing fragments through the shared repository base. Add, delete,
 * get by id and list by task id hand off to the base Repo helpers. GetData reads only the byte
 * payload of one fragment, straight from the data access service. It holds the base Locker mutex
 * during the lookup, logs any failure and rethrows it wrapped, and releases the mutex in finally
 * on both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Properties;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal class ManagerDeviceDataWritingFragments : BaseRepository<DeviceDataWritingFragmentEntity, DeviceDataWritingFragmentModel>, IManagerDeviceDataWritingFragments
	{
        #region Constructors

        public ManagerDeviceDataWritingFragments(Unity.IUnityContainer container) : base(container)
        {
        }

        public ManagerDeviceDataWritingFragments(SqliteDataContext dataContext, Unity.IUnityContainer container) : base(dataContext, container)
        {
        }

        #endregion

        #region Methods

        public DeviceDataWritingFragmentModel Add(DeviceDataWritingFragmentModel model)
        {
            return (RepoAdd(model));
        }

        public bool Delete(DeviceDataWritingFragmentModel model)
        {
            // Only Id is compared, so the other fields of the passed model play no part in which
            // row is removed, but the model itself must be non-null.
            return RepoRemove(_ => _.Id == model.Id);
        }

        public DeviceDataWritingFragmentModel Get(int id)
        {
            return RepoGet(_ => _.Id == id);
        }

        public List<DeviceDataWritingFragmentModel> GetAll(int taskId)
        {
            // All fragments whose TaskId equals the argument are returned; an id that no fragment
            // uses yields whatever RepoFind returns for no match.
            return RepoFind(_ => _.TaskId == taskId);
        }

        public byte[] GetData(int id)
        {
            try
            {
                Locker.WaitOne();

                // If no fragment has this id, FirstOrDefault yields null and reading Data throws;
                // the catch below logs that and rethrows it wrapped.
                return DataAccessService.DeviceDataWritingFragments
                    .FirstOrDefault(_ => _.Id == id).Data;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                throw new Exception(string.Format(Resources.DataRetrievalError), exception);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        #endregion
    }
}

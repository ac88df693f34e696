/*
 * Builds a display tree of a device's register groups and also returns a firmware's groups flat or
 * a single group by id. The public GetHierarchy takes the Locker mutex and loads the device
 * through ManagerDevices. It then loads that firmware's groups ordered by name, and the device's
 * readable registers through ManagerRegisters. It hangs child groups and registers under each
 * group by recursing through the private GetHierarchy. Everything is wrapped in one synthetic node
 * for the device. The group models are mutated in place: their Items lists are filled during the
 * walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telecom.Flowmeter.BusinessAccess.Computes;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Properties;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerGroups : BaseRepository<GroupEntity, GroupModel>, IManagerGroups
    {
        public ManagerGroups(IUnityContainer container) : base(container)
        {
        }

        public ManagerGroups(SqliteDataContext dataContext, IUnityContainer container) : base(dataContext, container)
        {

        }

        /// <summary>
        /// Returns the flat list of groups for the firmware, with no Items filled in.
        /// </summary>
        public IEnumerable<GroupModel> GetAll(int firmWareId)
        {
            return RepoFind<GroupEntity>(_ => _.FirmWareId == firmWareId);
        }

        public GroupModel Get(int id)
        {
            return RepoGet<GroupEntity>(_ => _.Id == id);
        }

        /// <summary>
        /// A null parentId selects the root groups; Where keeps the name order that the caller's
        /// query applied.
        /// </summary>
        private List<GroupModel> GetByParent(List<GroupModel> collectionGroup, int? parentId)
        {
            return collectionGroup.Where(a => a.ParentId == parentId).ToList();
        }

        /// <summary>
        /// The result always has exactly one node, named from the device and its type, for example
        /// "Meter1(FM)". Only registers that ManagerRegisters returns appear, so registers without
        /// read permission for the current user, or excluded by the filter, are left out of the
        /// tree.
        /// </summary>
        public List<GroupModel> GetHierarchy(int deviceId, IFilterEntity filter = null)
        {
            try
            {
                // The mutex is held for the whole build and is released in the finally block, even
                // when loading or recursion throws.
                Locker.WaitOne();
                var managerRegisters = new ManagerRegisters(Container);
                var managerDevices = new ManagerDevices(Container);
                var device = managerDevices.Get(deviceId);
                // Ordering by name here makes siblings at every level appear alphabetically,
                // because every later Where keeps this order.
                var collectionGroup = RepoFind(Include(device.FirmWareId).OrderBy(_ => _.Name), _ => _.FirmWareId == device.FirmWareId);
                var collectionRegister = managerRegisters.GetAll(device.Id, device.FirmWareId, filter);
                var rootGroups = GetByParent(collectionGroup, null);
                // With no root groups, only registers that have no group are shown, directly under
                // the device node.
                if (rootGroups == null || rootGroups.Count == 0)
                {
                    var registers = collectionRegister.Where(a => a.GroupId == null);
                    return new List<GroupModel>
                    {
                        new GroupModel
                        {
                            Name = $"{device.Name}({device.DeviceType.Name})",
                            Items =
                                new List<Object>(registers)
                        }
                    };
                }
               
                // When root groups exist, registers with a null GroupId are not attached anywhere,
                // so they are absent from the returned tree.
                foreach (var root in rootGroups)
                {
                    // Child groups go into Items first and the group's own registers are appended
                    // after them, so a group lists its subgroups before its registers.
                    var childs = GetHierarchy(collectionGroup, collectionRegister, root.Id);
                    var registers = collectionRegister.Where(a => a.GroupId == root.Id);
                    if (childs != null)
                    {
                        root.Items = new List<object>(childs);
                    }

                    if (registers != null)
                    {
                        if (root.Items == null)
                        {
                            root.Items = new List<object>(registers);
                        }
                        else
                        {
                            root.Items.AddRange(registers);
                        }
                    }
                }

                // The roots are the same objects held in collectionGroup, now carrying their
                // filled Items.
                return new List<GroupModel>
                {
                    new GroupModel
                    {
                        Name = $"{device.Name}({device.DeviceType.Name})",
                        Items = new List<Object>(rootGroups)
                    }
                };
            }
            catch (Exception e)
            {
                // The error is logged before being wrapped, so the original exception is kept as
                // InnerException.
                Logger.Error(e);
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, "GroupModel"), e);
            }
            finally
            {
                Locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Fills Items for every group whose ParentId equals parentId, depth first, and returns
        /// those groups. The parent links must not form a cycle, or the recursion never ends. An
        /// error at any depth is wrapped here and then wrapped again by the public caller.
        /// </summary>
        private IEnumerable<GroupModel> GetHierarchy(IEnumerable<GroupModel> collectionGroups, IEnumerable<RegisterModel> collectionRegisters, int parentId)
        {
            try
            {
                var childs = collectionGroups.Where(a => a.ParentId == parentId);
                if (childs == null)
                {
                    return null;
                }

                // The returned sequence is a lazy Where over collectionGroups. The caller copies
                // it into a list, and those groups are the same objects whose Items are set here.
                foreach (var root in childs)
                {
                    var childs2 = GetHierarchy(collectionGroups, collectionRegisters, root.Id);
                    var registers = collectionRegisters.Where(a => a.GroupId == root.Id);
                    if (childs2 != null)
                    {
                        root.Items = new List<object>(childs2);
                    }

                    if (registers != null)
                    {
                        if (root.Items == null)
                        {
                            root.Items = new List<object>(registers);
                        }
                        else
                        {
                            root.Items.AddRange(registers);
                        }
                    }
                }

                return childs;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                throw new Exception(string.Format(Resources.ErrorGettingAllRecords, "GroupModel"), e);
            }
        }

        private IQueryable<GroupEntity> Include(int firmWareId)
        {
            return Include().Where(_ => _.FirmWareId == firmWareId);
        }

        /// <summary>
        /// A null filter means the full set; otherwise the filter is applied to the unfiltered
        /// query.
        /// </summary>
        protected override IQueryable<GroupEntity> Include(IFilterEntity filter)
        {
            return filter == null ? Include() : filter.ApplyFilter(Include());
        }

        protected override IQueryable<GroupEntity> Include()
        {
            return DbSet();
        }
    }
}

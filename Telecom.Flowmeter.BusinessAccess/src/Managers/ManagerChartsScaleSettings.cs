/*
 * Persists chart scale settings (auto-scale, absolute and custom-property choices kept per chart
 * type) by passing each call to the generic helpers inherited from BaseRepository, with a lambda
 * that picks the row. Deletes and updates select rows by Id, and lookups select them by chart
 * type. Updates copy only the three scale fields onto the row found. Either constructor can be
 * used: one takes only the Unity container, the other also takes a SqliteDataContext.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Repository;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Unity;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    internal sealed class ManagerChartsScaleSettings : BaseRepository<ChartsScaleSettingEntity, ChartsScaleSettingModel>, IManagerChartsScaleSettings
    {
        #region Public methods

        public ManagerChartsScaleSettings(IUnityContainer container) : base(container)
        {
        }

        public ManagerChartsScaleSettings(SqliteDataContext dataContext, IUnityContainer container): base(dataContext, container)
        {
        }

        public ChartsScaleSettingModel Add(ChartsScaleSettingModel model)
        {
            return RepoAdd(model);
        }

        public IEnumerable<ChartsScaleSettingModel> AddRange(List<ChartsScaleSettingModel> models)
        {
            throw new NotImplementedException();
        }

        public bool Delete(ChartsScaleSettingModel model)
        {
            // Matches on Id alone, so only model.Id needs to be set; the other fields of the
            // passed model play no part in choosing the row.
            return RepoRemove(DbSet(), a => a.Id == model.Id);
        }

        public IEnumerable<ChartsScaleSettingModel> GetAll()
        {
            throw new NotImplementedException();
        }

        public ChartsScaleSettingModel GetByChartType(ChartTypeEnum chartType)
        {
            // The entity stores the chart type as an int, so the enum is cast before comparing; a
            // ChartTypeEnum member whose value is 2 matches rows whose ChartType is 2.
            return RepoGet(a => a.ChartType == (int)(chartType));
        }

        public ChartsScaleSettingModel Get(int id)
        {
            throw new NotImplementedException();
        }

        public bool Update(ChartsScaleSettingModel model)
        {
            // Only IsAutoScale, IsAbsolute and CustomProperty are copied onto the row with the
            // model's Id; ChartType and any other columns keep their stored values.
            return RepoUpdate(a => a.Id == model.Id, a =>
            {
                a.IsAutoScale = model.IsAutoScale;
                a.IsAbsolute = model.IsAbsolute;
                a.CustomProperty = model.CustomProperty;
            });
        }
        #endregion
    }
}

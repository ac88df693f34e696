/*
 * Base for a migrator that works out the database folder through the subclass's GetPathDataBase,
 * publishes it as the app domain's DataDirectory value, and prepares a device description fetched
 * lazily from the export web service. The base constructor runs before any derived constructor
 * body, so a GetPathDataBase override must not read fields set by the derived class. Subclasses
 * fill Migrations in InitMigration.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Класс выполняет начальное создание БД SQLite 
    /// </summary>
    public abstract class AbstractDataBaseMigration
    {
        public AbstractDataBaseMigration(string path)
        {
            PathDataSource = GetPathDataBase(path);

            // Must follow the PathDataSource assignment: connection strings that use
            // |DataDirectory| resolve to the folder stored here.
            SetDataDirectory();

            // Lazy, so the export service is called only when a migration first reads
            // Device.Value. An exception thrown by GetDevice is cached by Lazy and rethrown on
            // every later read.
            Device = new Lazy<DeviceDataContract>(GetDevice);
        }

        protected Lazy<DeviceDataContract> Device { get; private set; }

        protected string PathDataSource { get; private set; }

        protected List<BaseMigration> Migrations { get; set; }

        protected abstract string GetPathDataBase(string path);

        protected abstract void InitMigration();

        private void SetDataDirectory()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", PathDataSource);
        }

        private DeviceDataContract GetDevice()
        {
            try
            {
                Console.WriteLine($"Чтение карты регистров");

                using (var exportService = new DataService.ExportsServiceClient())
                {
                    Console.WriteLine($"Получение карты регистров с сервиса {exportService.Endpoint.Address}.");

                    var device = exportService.GetDevice();

                    return device;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw e;
            }
        }
    }
}

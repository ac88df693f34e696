/*
 * Keeps a record in the SQLite store of one device connection session and its parameter changes.
 * Connection creates a session row and keeps the stored model in Session. The AddSessionDetail
 * overloads then append detail rows tied to Session.Id, turning raw register bytes into text with
 * ModbusConverter, and do nothing while Session is null. Disconnect stamps the end time, updates
 * the row and clears Session. Storage and conversion errors are written to the logger and never
 * rethrown, so callers are not interrupted.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal partial class SessionManager
    {
        private ILogger Logger { get; set; }
        private ISqliteAccessService SqliteAccessService { get; set; }

        public SessionManager(ISqliteAccessService sqliteAccessService, ILogger logger)
        {
            SqliteAccessService = sqliteAccessService;
            Logger = logger;
        }

        #region Private Methods

        /// <summary>
        /// Decodes value by the register's type through Convert(byte[], Type) and returns its
        /// ToString text. A null result, meaning a type outside that table, becomes the Unknown
        /// resource text. NaN or infinite floats arrive as 0, and a too-short array throws into the
        /// caller's catch.
        /// </summary>
        private string GetValue(byte[] value, Type valueType)
        {
            var convertedValue = value.Convert(valueType);

            if (convertedValue == null)
                return Properties.Resources.Unknown;

            if (convertedValue is UInt16 ||
                convertedValue is Int32 ||
                convertedValue is UInt32 ||
                convertedValue is UInt64 ||
                convertedValue is float ||
                convertedValue is double)
                return convertedValue.ToString();

            return convertedValue.ToString();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Null whenever no session is open; set by Connection and cleared by Disconnect, and every
        /// detail writer checks it first.
        /// </summary>
        public Telecom.Flowmeter.BusinessAccess.Models.SessionModel Session { get; private set; }

        #endregion

        #region Public Methods

        internal void AddSessionDetail(Tuple<RegisterModel, byte[]>[] registers)
        {
            try
            {
                if (Session == null)
                    return;

                // Select is lazy; ToList forces every conversion inside the try, so one failing
                // register means no rows are added at all. OldValue is read from the register's
                // stored bytes at that moment, and NewValue from the tuple's bytes.
                var results = registers.Select(a => new SessionDetailModel()
                {
                    EventDate = DateTimeOffset.Now,
                    EventType = SessionEventTypeEnum.ParameterChanged,
                    Name = a.Item1.Name,
                    SessionId = Session.Id,
                    NewValue = a.Item2 == null ? null : GetValue(a.Item2, a.Item1.RegisterSystemType),
                    OldValue = a.Item1.Value == null ? null : GetValue(a.Item1.Value, a.Item1.RegisterSystemType)
                });

                SqliteAccessService.SessionDetails.AddRange(results.ToList());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal void AddSessionDetail(RegisterModel register, byte[] oldValue, byte[] newValue)
        {
            try
            {
                if (Session == null)
                    return;

                // Builds the same row as the array overload for one register, with both old and
                // new values decoded by the register's type.
                var detail = new SessionDetailModel()
                {
                    EventDate = DateTimeOffset.Now,
                    EventType = SessionEventTypeEnum.ParameterChanged,
                    Name = register.Name,
                    SessionId = Session.Id,
                    NewValue = newValue == null ? null : GetValue(newValue, register.RegisterSystemType),
                    OldValue = oldValue == null ? null : GetValue(oldValue, register.RegisterSystemType)
                };

                SqliteAccessService.SessionDetails.Add(detail);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal void AddSessionDetail(string name, string oldValue, string newValue, SessionEventTypeEnum eventType)
        {
            try
            {
                if (Session == null)
                    return;

                var detail = new SessionDetailModel()
                {
                    EventDate = DateTimeOffset.Now,
                    EventType = eventType,
                    Name = name,
                    SessionId = Session.Id,
                    NewValue = newValue,
                    OldValue = oldValue
                };

                SqliteAccessService.SessionDetails.Add(detail);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Runs the synchronous writer on the thread pool. That writer catches its own errors, so
        /// the returned task completes normally even when the write fails.
        /// </summary>
        internal async Task AddSessionDetailAsync(string name, string oldValue, string newValue, SessionEventTypeEnum eventType)
        {
            await Task.Run(() => AddSessionDetail(name, oldValue, newValue, eventType));
        }

        internal void AddSessionDetail<T>(RegisterModel register, byte[] oldValue, T newValue)
        {
            try
            {
                if (Session == null)
                    return;

                var detail = new SessionDetailModel()
                {
                    EventDate = DateTimeOffset.Now,
                    EventType = SessionEventTypeEnum.ParameterChanged,
                    Name = register.Name,
                    SessionId = Session.Id,
                    NewValue = newValue == null ? null : GetValue(newValue),
                    OldValue = oldValue == null ? null : GetValue(oldValue, register.RegisterSystemType)
                };

                SqliteAccessService.SessionDetails.Add(detail);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal async Task AddSessionDetailAsync<T>(RegisterModel register, byte[] oldValue, T newValue)
        {
            await Task.Run(() => AddSessionDetail<T>(register, oldValue, newValue));
        }

        internal async Task AddSessionDetailAsync(RegisterModel register, byte[] oldValue, byte[] newValue)
        {
            await Task.Run(() => AddSessionDetail(register, oldValue, newValue));
        }

        internal void Disconnect()
        {
            try
            {
                if (Session != null)
                {
                    Session.EndDate = DateTimeOffset.Now;
                    SqliteAccessService.Sessions.Update(Session);

                    // Session is cleared only after Update returns, so a failed update leaves the
                    // session open and a later Disconnect tries again.
                    Session = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal void Connection(int deviceId, int userId, ConnectionModeEnum connectionMode)
        {
            try
            {
                SessionModel session = new SessionModel()
                {
                    BeginDate = DateTimeOffset.Now,
                    DeviceId = deviceId,
                    ConnectionMode = connectionMode,
                    UserId = userId
                };

                // Session takes the model returned by Add, and later detail rows use its Id; if
                // Add throws, Session keeps its earlier value.
                Session = SqliteAccessService.Sessions.Add(session);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion
    }
}

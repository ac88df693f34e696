/*
 * Abstract base that supplies IEntity's int Id to every table class. It is [Serializable] so that
 * serializable subclasses such as DeviceEntity can derive from it.
 */
using System;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Serializable]
    public abstract class Entity : IEntity
    {
        public int Id { get; set; }
    }
}

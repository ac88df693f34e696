/*
 * Change kinds for a record; Add is zero, so a default value reads as Add.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum EventTypeEnum : int
    {
        Add = 0x0000,
        Remove = 0x0001,
        Update = 0x0002,
    }
}

/*
 * Describes the value source WrapperBehavior binds to: whether it is initialised or changed, its
 * .NET type, and its optional raw range limits.
 */
using System;

namespace Telecom.Flowmeter.Common.Models
{
    public interface IWrapperBinding : IWrapperValidate
    {
        bool IsChanged { get; }

        bool IsInit  { get; }
            
        Type SystemType { get; }

        byte[] MinValue { get; }
            
        byte[] MaxValue { get; }

        event EventHandler<bool> IsValidChanged;
    }
}

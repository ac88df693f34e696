/*
 * Declares a contract exposing a name-to-flag rule map, a settable validity flag, and an event.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.Common.Validations {
    public interface INotifyRules {
        Dictionary<string, bool> Rules { get; set; }
        bool IsValid { get; set; }
        event EventHandler IsValidChanged;
    }
}

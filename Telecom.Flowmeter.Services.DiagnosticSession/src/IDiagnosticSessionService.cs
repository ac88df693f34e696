using System;
using System.IO;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.DiagnosticSession
{
    /// <summary>
    /// Records diagnostic sessions of the connected device into session files, keeps them in the
    /// database, and opens, exports and imports them.
    /// </summary>
    public interface IDiagnosticSessionService : IDisposable
    {
        /// <summary>
        /// True while a recording runs.
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// The session recorded last (or being recorded).
        /// </summary>
        DiagnosticSessionModel DiagnosticSession { get; }

        /// <summary>
        /// Raised with the session when its recording starts and when it ends, with its result.
        /// </summary>
        event EventHandler<DiagnosticSessionResultEnum> Changed;

        /// <summary>
        /// Starts recording a session of the given duration; progress gets the time of each
        /// recorded frame (ticks).
        /// </summary>
        void StartRecording(string name, string description, TimeSpan duration, Action<double> progress);

        /// <summary>
        /// Ends the recording early; the session is kept as cancelled.
        /// </summary>
        void StopRecording();

        /// <summary>
        /// Imports the session file chosen in the dialog, copying it to fileInfo.
        /// </summary>
        void ImportSession(FileInfo fileInfo, OpenFileDialog fileDialog);

        /// <summary>
        /// Writes the session's file to output.
        /// </summary>
        void ExportSession(Stream output, DiagnosticSessionModel session);

        /// <summary>
        /// Opens a recorded session for playback; null when its file cannot be read.
        /// </summary>
        DiagnosticSessionPlayBackModel Open(DiagnosticSessionModel diagnosticSession);
    }
}

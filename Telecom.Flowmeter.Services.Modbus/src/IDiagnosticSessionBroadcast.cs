/*
 * Contract for replaying a recorded diagnostic session as a timeline. A session model is opened,
 * then played, paused, stopped, moved with Goto or sped up through SetSpeedPlayBack, and finally
 * closed. Events announce the opening and opened stages, play, pause, stop and close, while
 * TickTimeEvent carries the current time and FrameChangedEvent reports frame changes. GetValue
 * returns the bytes held for a register address, and IConnection.ConnectDevice takes a broadcaster
 * together with a session model.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Broadcast;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Services.Modbus
{
    public interface IDiagnosticSessionBroadcast
    {
        event EventHandler<DiagnosticSessionPlayBackModel> OpeningSessionEvent;
        event EventHandler<DiagnosticSessionPlayBackModel> OpenedSessionEvent;
        event EventHandler StopSessionEvent;
        event EventHandler ClosedSessionEvent;
        event EventHandler<DateTime> TickTimeEvent;
        event EventHandler<FrameChangedEventArg> FrameChangedEvent;
        event EventHandler PlaySessionEvent;
        event EventHandler PauseSessionEvent;

        void OpenSession(DiagnosticSessionPlayBackModel session);
        void PlaySession();
        void StopSession();
        void PauseSession();
        void CloseSession();
        TimeStamp TimeLine { get; }
        bool IsOpen { get; }
        bool IsPlay { get; }
        int SpeedPlayBack { get; }
        bool SetSpeedPlayBack(int speed);
        void Goto(DirectionEnum direction, DateTime setDateTime);
        DiagnosticSessionPlayBackFrameModel CurrentFrame { get; }
        byte[] GetValue(ushort address);
        DiagnosticSessionPlayBackModel DiagnosticSession { get; }
    }
}

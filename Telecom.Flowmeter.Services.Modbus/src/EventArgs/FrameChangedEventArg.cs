/*
 * Describes a move of the playback position from one frame to another, giving both the indexes
 * into the frame array and the frame models.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.Modbus.EventArgs
{
    public class FrameChangedEventArg
    {
        public FrameChangedEventArg(int newIndex,
                                    DiagnosticSessionPlayBackFrameModel newFrame,
                                    int? oldIndex = null,
                                    DiagnosticSessionPlayBackFrameModel oldFrame = null)
        {
            this.NewFrame = newFrame;
            this.OldFrame = oldFrame;
            this.NewIndex = newIndex;
            this.OldIndex = oldIndex;
            // Without an old frame, Direction keeps the enum's default value.
            if (oldFrame == null) return;
            // Direction compares frame ids, not indexes. For example, moving from id 10 to id 12
            // is Forward, while 12 to 10 is Back, and equal ids also give Back.
            this.Direction = (this.NewFrame.FrameId > this.OldFrame.FrameId) ? DirectionEnum.Forward : DirectionEnum.Back;
        }

        public int NewIndex { get; }
        public int? OldIndex { get; }
        public DirectionEnum Direction { get; }
        public DiagnosticSessionPlayBackFrameModel NewFrame { get; }
        public DiagnosticSessionPlayBackFrameModel OldFrame { get; }
    }
}

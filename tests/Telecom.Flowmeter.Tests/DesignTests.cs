/*
 * Checks the status-word flag lists, their display text and the busy indicators. A helper builds
 * the same bit flags under an "all" group and an "only detected" group, so the tests can see how
 * marking a status value changes which flags are marked and shown. The busy indicator test builds
 * the service on an event aggregator and records every indicator the shell would receive.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Design.Enums;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    public class DesignTests
    {
        /// <summary>
        /// The flags the archive views build: every event bit once under "all" and once under
        /// "only detected".
        /// </summary>
        private static List<BitFlag> ArchiveFlags(params int[] bitPositions)
        {
            var groups = new BitGroup[] { new BitGroup { GroupName = "All" }, new OnlyDetectedBitGroup { GroupName = "Detected" } };
            // Flags come out group by group: for positions 0, 3 and 40 the order is All:0, All:3,
            // All:40, Detected:0, Detected:3, Detected:40. A ulong mask lets position 40 fit.
            return groups.SelectMany(g => bitPositions.Select(p => new BitFlag("Event " + p, 1UL << p, "EV_" + p, g, EventTypeEnum.Fail))).ToList();
        }

        [Fact]
        public void StatusWord_MarksTheFlagsOfItsSetBits_AndOnlyDetectedGroupHidesTheRest()
        {
            var flags = ArchiveFlags(0, 3, 40);

            // Only bits 3 and 40 are set, so each group marks its second and third flags. Bit 0
            // stays visible under "All" and is hidden only under "Detected".
            flags.SetBitsByValue((1UL << 3) | (1UL << 40));

            Assert.Equal(new[] { false, true, true, false, true, true }, flags.Select(f => f.IsMarked));
            Assert.Equal(new[] { true, true, true, false, true, true }, flags.Select(f => f.IsVisible));

            // A record without status clears every mark.
            flags.SetBitsByValue(0);
            Assert.DoesNotContain(flags, f => f.IsMarked);
        }

        [Fact]
        public void TagNameDetailedText_ShowsTheBitPositionOfTheMask()
        {
            var flags = ArchiveFlags(3, 12);

            flags.SetDisplayMode(DisplayMode.TagNameDetailed);

            // The prefix is the bit position of the mask, padded to two digits: mask 1<<3 gives
            // "(03)".
            Assert.Equal("(03) EV_3", flags[0].DisplayText);
            Assert.Equal("(12) EV_12", flags[1].DisplayText);
            flags.SetDisplayMode(DisplayMode.Title);
            Assert.Equal("Event 12", flags[1].DisplayText);
        }

        [Fact]
        public void BusyIndicatorService_HandsTheShownIndicatorToTheShell_AndNullOnHide()
        {
            // Registered as App registers it; the shell listens to BusyIndicatorEvent.
            var container = new UnityContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            var shown = new List<IBusyIndicator>();
            // Subscribing with shown.Add records every payload in order, including a null one.
            container.Resolve<IEventAggregator>().GetEvent<BusyIndicatorEvent>().Subscribe(shown.Add);
            var service = container.Resolve<IBusyIndicatorService>();

            var progress = service.Show(new BusyIndicatorProgress(0, 10) { ShowProgress = true });
            progress.Value = 4;
            service.Hide();

            // Show publishes the indicator and Hide publishes null, so there are exactly two
            // entries. Value 4 shows up because shown[0] is the same object that was changed after
            // Show.
            Assert.Equal(2, shown.Count);
            Assert.Same(progress, shown[0]);
            Assert.Equal(4, ((BusyIndicatorProgress)shown[0]).Value);
            Assert.Null(shown[1]);
        }

        [Fact]
        public void CancelCallback_TurnsCancellingOn_UntilCanCancelIsCleared()
        {
            var wait = new BusyIndicatorWait();
            Assert.Equal("Please wait...", wait.Title);
            Assert.Null(wait.CancelCommand);

            // An empty callback is enough to turn cancelling on and create the command.
            wait.CancelCallback = () => { };
            Assert.True(wait.CanCancel);
            Assert.NotNull(wait.CancelCommand);

            wait.CanCancel = false;
            Assert.Null(wait.CancelCommand);
        }
    }
}

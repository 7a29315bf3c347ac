/*
 * Tests the events object built for a picture control: delivery of each event to its own handler,
 * adding and removing handlers, and Dispose. xUnit makes a fresh instance for each test, so each
 * test gets its own control, events object and empty received list, and xUnit calls Dispose
 * afterwards. Handlers append one string per call to received, and each test compares that list,
 * in order, with what the raises should have produced.
 */
namespace GxPictureLib.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using GxPictureLib.StandIn;
    using Xunit;

    /// <summary>
    /// Every test disposes its events object: Mono finalizes a COM object's wrapper in the same
    /// pass as the events object that holds it, and a finalizer that then calls through the
    /// released wrapper aborts the process.
    /// </summary>
    public class EventProviderTests: IDisposable
    {
        private readonly IntPtr control = GxPictureStandIn.CreatePictureControl();

        private readonly List<string> received = new List<string>();

        private readonly _IGxPictureEvents_Event events;

        public EventProviderTests()
        {
            this.events = GxPictureStandIn.Events(Marshal.GetObjectForIUnknown(this.control));
        }

        /// <summary>
        /// In DisposeEndsEverySubscription this is a second Dispose; the first has set the
        /// connection point to null, so this one skips the unadvise step.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)(this.events)).Dispose();
        }

        /// <summary>
        /// Each call makes a new closure over name, so two calls never give equal delegates, even
        /// with the same name; a handler from ErrorHandler("first") records "first 1" for error
        /// code 1.
        /// </summary>
        private _IGxPictureEvents_ErrorDetectedEventHandler ErrorHandler(string name)
        {
            return (errorCode) => this.received.Add(name + " " + errorCode);
        }

        /// <summary>
        /// Every raise carries distinct numbers, so a value landing in the wrong argument or
        /// handler shows up in the comparison.
        /// </summary>
        private void RaiseAll()
        {
            GxPictureStandIn.RaiseImageReady(this.control, 1, 640, 480);
            GxPictureStandIn.RaiseErrorDetected(this.control, 2);
            GxPictureStandIn.RaiseCarouselDetected(this.control, 3);
            GxPictureStandIn.RaiseStartNewImageSet(this.control, 4);
            GxPictureStandIn.RaiseEndNewImageSet(this.control);
            GxPictureStandIn.RaiseControlStateChange(this.control, 5);
            GxPictureStandIn.RaiseStartingScan(this.control);
            GxPictureStandIn.RaiseEndingScan(this.control);
            GxPictureStandIn.RaiseImageReadyFile(this.control, "/images/6.png", "PNG", 6, 7);
        }

        private void SubscribeAll()
        {
            // Records whether picture was null; the expected True shows GxPictureStandIn raises
            // ImageReady without a picture.
            this.events.ImageReady += (picture, index, width, height) => this.received.Add("ImageReady " + (picture == null) + " " + index + " " + width + " " + height);
            this.events.ErrorDetected += this.ErrorHandler("ErrorDetected");
            this.events.CarouselDetected += (carousel) => this.received.Add("CarouselDetected " + carousel);
            this.events.StartNewImageSet += (imageCount) => this.received.Add("StartNewImageSet " + imageCount);
            this.events.EndNewImageSet += () => this.received.Add("EndNewImageSet");
            this.events.ControlStateChange += (state) => this.received.Add("ControlStateChange " + state);
            this.events.StartingScan += () => this.received.Add("StartingScan");
            this.events.EndingScan += () => this.received.Add("EndingScan");
            this.events.ImageReadyFile += (fileName, fileFormat, index, size) => this.received.Add("ImageReadyFile " + fileName + " " + fileFormat + " " + index + " " + size);
        }

        [Fact]
        public void EachEventReachesItsOwnHandlerWithTheValuesRaised()
        {
            this.SubscribeAll();

            this.RaiseAll();

            Assert.Equal(new[]
            {
                "ImageReady True 1 640 480", "ErrorDetected 2", "CarouselDetected 3", "StartNewImageSet 4", "EndNewImageSet",
                "ControlStateChange 5", "StartingScan", "EndingScan", "ImageReadyFile /images/6.png PNG 6 7",
            }, this.received);
        }

        [Fact]
        public void RemovingOneOfTwoHandlersLeavesTheOtherAndAfterTheLastASubscriptionConnectsAgain()
        {
            _IGxPictureEvents_ErrorDetectedEventHandler first = this.ErrorHandler("first");
            _IGxPictureEvents_ErrorDetectedEventHandler second = this.ErrorHandler("second");
            this.events.ErrorDetected += first;
            this.events.ErrorDetected += second;

            // Trace: after first is removed, error 1 reaches only second; after second is removed,
            // error 2 reaches no handler.
            this.events.ErrorDetected -= first;
            GxPictureStandIn.RaiseErrorDetected(this.control, 1);
            this.events.ErrorDetected -= second;
            GxPictureStandIn.RaiseErrorDetected(this.control, 2);
            Guid eventsId = typeof(_IGxPictureEvents).GUID;
            IConnectionPoint point;
            ((IConnectionPointContainer)(Marshal.GetObjectForIUnknown(this.control))).FindConnectionPoint(ref eventsId, out point);
            Assert.Equal(0, Marshal.ReleaseComObject(point));
            // This add connects again, so error 3 reaches first.
            this.events.ErrorDetected += first;
            GxPictureStandIn.RaiseErrorDetected(this.control, 3);

            Assert.Equal(new[] { "second 1", "first 3" }, this.received);
        }

        [Fact]
        public void AHandlerAddedTwiceRunsTwiceAndNeedsTwoRemovesAndRemovingAStrangerChangesNothing()
        {
            _IGxPictureEvents_ErrorDetectedEventHandler twice = this.ErrorHandler("twice");
            this.events.ErrorDetected += twice;
            this.events.ErrorDetected += twice;

            // A delegate never added: removing it leaves both copies of twice in place.
            this.events.ErrorDetected -= this.ErrorHandler("stranger");
            // Trace: error 1 runs the handler twice, error 2 runs it once after one remove, and
            // error 3 runs it not at all after the second remove.
            GxPictureStandIn.RaiseErrorDetected(this.control, 1);
            this.events.ErrorDetected -= twice;
            GxPictureStandIn.RaiseErrorDetected(this.control, 2);
            this.events.ErrorDetected -= twice;
            GxPictureStandIn.RaiseErrorDetected(this.control, 3);

            Assert.Equal(new[] { "twice 1", "twice 1", "twice 2" }, this.received);
        }

        [Fact]
        public void DisposeEndsEverySubscription()
        {
            this.SubscribeAll();

            ((IDisposable)(this.events)).Dispose();
            // Dispose has unadvised every sink, so none of the nine raises reaches a handler.
            this.RaiseAll();

            Assert.Empty(this.received);
        }
    }
}

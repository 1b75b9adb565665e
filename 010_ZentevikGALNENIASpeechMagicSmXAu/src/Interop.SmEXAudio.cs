/*
 * Lets .NET code subscribe to the audio component's COM events through a connection point. The
 * event provider holds the component's connection point container and looks up the connection
 * point for the event interface on the first subscription. Each add call creates a new sink helper
 * that carries one delegate, advises it to that connection point, and keeps it in a list along
 * with its cookie. The component calls every advised sink for each event, and a sink forwards the
 * call only when its delegate for that event is set. Each remove call unadvises the first sink
 * with an equal delegate, and removing the last sink releases the connection point, so the next
 * add starts over, with all adds and removes serialized by a lock on the provider object.
 */
namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Because no class interface is exposed, COM reaches this sink only through the event
    /// interface it implements, and the hidden flag keeps the type out of type library browsing.
    /// One instance stands for one subscription.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DSmAudioEvents_SinkHelper : _DSmAudioEvents
    {
        /// <summary>
        /// The provider's matching add method sets exactly one of these delegate fields per
        /// instance, and the rest stay null, so this sink ignores every other event the component
        /// raises on it. The fields are public so the provider can assign and compare them
        /// directly.
        /// </summary>
        public _DSmAudioEvents_ControlDeviceEventHandler m_ControlDeviceDelegate;
        public _DSmAudioEvents_EOSEventHandler m_EOSDelegate;
        public _DSmAudioEvents_ErrorEventHandler m_ErrorDelegate;
        public _DSmAudioEvents_RecordModeEventHandler m_RecordModeDelegate;
        public _DSmAudioEvents_SoundLengthEventHandler m_SoundLengthDelegate;
        public _DSmAudioEvents_SoundPositionEventHandler m_SoundPositionDelegate;
        public _DSmAudioEvents_StateEventHandler m_StateDelegate;
        public _DSmAudioEvents_VolumeEventHandler m_VolumeDelegate;
        public _DSmAudioEvents_DownloadLengthEventHandler m_DownloadLengthDelegate;
        public _DSmAudioEvents_SpokenInstructionEventHandler m_SpokenInstructionDelegate;
        public _DSmAudioEvents_VolumeStereoEventHandler m_VolumeStereoDelegate;
        public _DSmAudioEvents_AppModeDataEventHandler m_AppModeDataDelegate;
        /// <summary>
        /// Holds the cookie that Advise returned for this sink. The provider passes it back to
        /// Unadvise to detach exactly this sink, so it must keep the value it received.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The component calls this on every advised sink, but only a sink created by
        /// add_ControlDevice forwards it. Both arguments are passed through unchanged and in the
        /// same order.
        /// </summary>
        public void ControlDevice(SmXAudioControlDeviceEvent controlEvent, SmXAudioControlDevice device)
        {
            // A sink made for another event has a null delegate here, so the call returns without
            // doing anything.
            if (this.m_ControlDeviceDelegate != null)
            {
                this.m_ControlDeviceDelegate(controlEvent, device);
            }
        }

        /// <summary>
        /// Takes no arguments, so the handler learns only that the event fired. Sinks not created
        /// for this event return at once.
        /// </summary>
        public void EOS()
        {
            if (this.m_EOSDelegate != null)
            {
                this.m_EOSDelegate();
            }
        }

        /// <summary>
        /// The error value reaches the handler as received, with no filtering or mapping.
        /// </summary>
        public void Error(SmXAudioError error)
        {
            if (this.m_ErrorDelegate != null)
            {
                this.m_ErrorDelegate(error);
            }
        }

        /// <summary>
        /// The mode value is passed straight through. Sinks from other subscriptions skip it.
        /// </summary>
        public void RecordMode(SmXRecordMode mode)
        {
            if (this.m_RecordModeDelegate != null)
            {
                this.m_RecordModeDelegate(mode);
            }
        }

        /// <summary>
        /// The length is forwarded as given, with no range check, so zero or negative values also
        /// reach the handler.
        /// </summary>
        public void SoundLength(int length)
        {
            if (this.m_SoundLengthDelegate != null)
            {
                this.m_SoundLengthDelegate(length);
            }
        }

        /// <summary>
        /// The position is forwarded unchanged. Relating it to the length reported by SoundLength
        /// is left to the handler.
        /// </summary>
        public void SoundPosition(int position)
        {
            if (this.m_SoundPositionDelegate != null)
            {
                this.m_SoundPositionDelegate(position);
            }
        }

        /// <summary>
        /// The state value is forwarded as received, and only sinks created by add_State act on it.
        /// </summary>
        public void State(SmXAudioState state)
        {
            if (this.m_StateDelegate != null)
            {
                this.m_StateDelegate(state);
            }
        }

        /// <summary>
        /// The single volume value is forwarded unchanged, with no clamping or scaling.
        /// </summary>
        public void Volume(int volume)
        {
            if (this.m_VolumeDelegate != null)
            {
                this.m_VolumeDelegate(volume);
            }
        }

        /// <summary>
        /// Forwards the download length as given, with the same absence of checks as SoundLength.
        /// </summary>
        public void DownloadLength(int length)
        {
            if (this.m_DownloadLengthDelegate != null)
            {
                this.m_DownloadLengthDelegate(length);
            }
        }

        /// <summary>
        /// Like EOS, this carries no data, so the handler only learns that the event happened.
        /// </summary>
        public void SpokenInstruction()
        {
            if (this.m_SpokenInstructionDelegate != null)
            {
                this.m_SpokenInstructionDelegate();
            }
        }

        /// <summary>
        /// Left comes first and right second, matching the handler's parameter order. Swapping them
        /// here would swap the channels for every subscriber.
        /// </summary>
        public void VolumeStereo(int left, int right)
        {
            if (this.m_VolumeStereoDelegate != null)
            {
                this.m_VolumeStereoDelegate(left, right);
            }
        }

        /// <summary>
        /// The array reaches the handler as received, including a null or empty one, with no length
        /// check.
        /// </summary>
        public void AppModeData(byte[] data)
        {
            if (this.m_AppModeDataDelegate != null)
            {
                this.m_AppModeDataDelegate(data);
            }
        }

        /// <summary>
        /// Being internal, only code in this assembly, which here is the provider, creates sinks. A
        /// new sink starts with cookie zero and every delegate null, so it forwards nothing until
        /// the provider assigns one delegate after Advise.
        /// </summary>
        internal _DSmAudioEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ControlDeviceDelegate = null;
            this.m_EOSDelegate = null;
            this.m_ErrorDelegate = null;
            this.m_RecordModeDelegate = null;
            this.m_SoundLengthDelegate = null;
            this.m_SoundPositionDelegate = null;
            this.m_StateDelegate = null;
            this.m_VolumeDelegate = null;
            this.m_DownloadLengthDelegate = null;
            this.m_SpokenInstructionDelegate = null;
            this.m_VolumeStereoDelegate = null;
            this.m_AppModeDataDelegate = null;
        }
    }

    internal sealed partial class _DSmAudioEvents_EventProvider : _DSmAudioEvents_Event, IDisposable
    {
        /// <summary>
        /// Cast from the object passed to the constructor. Only Init uses it, to look up the
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds the currently advised sinks in subscription order, and the remove methods search
        /// it from the front. It is null before the first add and again after the last sink is
        /// removed, and the remove methods treat that as nothing to do.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The shared connection point for the event interface. Null means it has not been looked
        /// up yet or was released after the last removal, and every add method checks it to decide
        /// whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point and starts a fresh, empty sink list. Callers hold the lock
        /// and call this only when the connection point is null, so any list from an earlier round
        /// has already been dropped.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint retVal = null;
            // The interface ID of the event interface, built from its 16 raw bytes. It must match
            // the ID the component's connection point uses, or the lookup fails.
            Guid IID_DSmAudioEvents = new Guid(new byte[]{0x84, 0x25, 0xB1, 0x43, 0x7F, 0x3A, 0xB8, 0x44, 0xAB, 0x9B, 0x37, 0x8D, 0xA0, 0x1A, 0xC5, 0x7D});
            m_ConnectionPointContainer.FindConnectionPoint(ref IID_DSmAudioEvents, out retVal);
            // The result is stored so that later add and remove calls all reuse this one
            // connection point.
            m_ConnectionPoint = retVal;
            // The list is created only after the lookup returns. If FindConnectionPoint throws,
            // the connection point stays null and the next add tries Init again.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one handler by giving it its own sink and its own advise. Adding the same
        /// delegate twice makes two sinks, so the handler then runs twice per event and needs two
        /// removals.
        /// </summary>
        public void add_ControlDevice(_DSmAudioEvents_ControlDeviceEventHandler value)
        {
            // Locks on the provider itself so concurrent adds and removes cannot interleave on the
            // list or the connection point. The finally block releases the lock even when Advise
            // throws.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Runs on the first subscription, or the first one after the last sink was
                // removed: it looks up the connection point and starts a new list.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the sink with the component before the delegate is stored. If
                // Advise throws, the sink is never added to the list and no cookie is kept.
                m_ConnectionPoint.Advise(newSink, out cookie);
                // The cookie is stored on the sink itself so remove can later unadvise it without
                // a separate lookup.
                newSink.m_dwCookie = cookie;
                newSink.m_ControlDeviceDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Detaches the first sink whose ControlDevice delegate equals value. Delegate equality is
        /// used, so a separately created delegate for the same method and target also matches. A
        /// handler that was never added, or a null value, matches nothing and the call returns
        /// quietly.
        /// </summary>
        public void remove_ControlDevice(_DSmAudioEvents_ControlDeviceEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // A null list means no sinks are advised, either because none ever were or because
                // the last removal released everything.
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    // The count is taken before any removal and serves both as the loop bound and
                    // for the last-sink test below.
                    int sinkCount = m_aEventSinkHelpers.Count;
                    // The guard plus the do-while acts as a plain for loop over the list and skips
                    // an empty list.
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_ControlDeviceDelegate != null) && ((sink.m_ControlDeviceDelegate.Equals(value) == true)))
                            {
                                // The sink leaves the list before Unadvise runs, so if Unadvise
                                // throws, the sink is already gone from the local list.
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                // sinkCount still holds the count from before RemoveAt, so a value
                                // of 1 means the list is now empty. For example, with two sinks,
                                // removing one sees 2 and keeps the connection point, and removing
                                // the other sees 1 and releases it.
                                if (sinkCount <= 1)
                                {
                                    // Releasing the connection point and nulling both fields
                                    // returns the provider to its starting state, so the next add
                                    // calls Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first match is removed, so duplicates need one remove
                                // each.
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows the same steps as add_ControlDevice. Since every sink receives every event, each
        /// extra subscriber of any kind adds one more call per event, even though only matching
        /// sinks forward it.
        /// </summary>
        public void add_EOS(_DSmAudioEvents_EOSEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_EOSDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Only the EOS delegate field is matched, so a sink created for another event is never
        /// picked, even if it comes earlier in the list.
        /// </summary>
        public void remove_EOS(_DSmAudioEvents_EOSEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_EOSDelegate != null) && ((sink.m_EOSDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void add_Error(_DSmAudioEvents_ErrorEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // Each new sink gets its own cookie, so two Error handlers are detached
                // independently of each other.
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ErrorDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Once a match is found the loop stops, so later sinks holding the same Error delegate
        /// stay advised.
        /// </summary>
        public void remove_Error(_DSmAudioEvents_ErrorEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_ErrorDelegate != null) && ((sink.m_ErrorDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The handler is advised on the shared connection point, which Init set up during
        /// whichever add ran first.
        /// </summary>
        public void add_RecordMode(_DSmAudioEvents_RecordModeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_RecordModeDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removing the last sink releases the connection point even if a different event's add
        /// created it, because all events share it.
        /// </summary>
        public void remove_RecordMode(_DSmAudioEvents_RecordModeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_RecordModeDelegate != null) && ((sink.m_RecordModeDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// An add that arrives while another add or remove holds the lock waits until that call
        /// finishes.
        /// </summary>
        public void add_SoundLength(_DSmAudioEvents_SoundLengthEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SoundLengthDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The search is linear over sinks of all event kinds, because one list holds them all.
        /// </summary>
        public void remove_SoundLength(_DSmAudioEvents_SoundLengthEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_SoundLengthDelegate != null) && ((sink.m_SoundLengthDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Each position event reaches every advised sink, and only sinks holding this delegate
        /// pass it on.
        /// </summary>
        public void add_SoundPosition(_DSmAudioEvents_SoundPositionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SoundPositionDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Because the loop breaks right after RemoveAt, the shifted indexes of later sinks are
        /// never visited in this call.
        /// </summary>
        public void remove_SoundPosition(_DSmAudioEvents_SoundPositionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_SoundPositionDelegate != null) && ((sink.m_SoundPositionDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The delegate is stored on the sink only after Advise returns.
        /// </summary>
        public void add_State(_DSmAudioEvents_StateEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_StateDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Detaches one State handler. The connection point is released only when this was the last
        /// sink of any kind.
        /// </summary>
        public void remove_State(_DSmAudioEvents_StateEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_StateDelegate != null) && ((sink.m_StateDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a single-channel volume handler. Stereo volume goes through add_VolumeStereo
        /// and a separate sink.
        /// </summary>
        public void add_Volume(_DSmAudioEvents_VolumeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_VolumeDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// A Volume handler removed here has no effect on sinks created for VolumeStereo, since
        /// that is a different field.
        /// </summary>
        public void remove_Volume(_DSmAudioEvents_VolumeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_VolumeDelegate != null) && ((sink.m_VolumeDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a handler for download length with the same lazy Init and Advise steps as the
        /// other add methods.
        /// </summary>
        public void add_DownloadLength(_DSmAudioEvents_DownloadLengthEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_DownloadLengthDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removing a DownloadLength handler that is not present leaves the list and connection
        /// point untouched.
        /// </summary>
        public void remove_DownloadLength(_DSmAudioEvents_DownloadLengthEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_DownloadLengthDelegate != null) && ((sink.m_DownloadLengthDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a handler that takes no arguments and is called when the component raises
        /// SpokenInstruction.
        /// </summary>
        public void add_SpokenInstruction(_DSmAudioEvents_SpokenInstructionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SpokenInstructionDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Delegate equality decides the match, so the delegate passed here must equal the one that
        /// was added.
        /// </summary>
        public void remove_SpokenInstruction(_DSmAudioEvents_SpokenInstructionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_SpokenInstructionDelegate != null) && ((sink.m_SpokenInstructionDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The stored delegate receives left and right in the order VolumeStereo on the sink passes
        /// them.
        /// </summary>
        public void add_VolumeStereo(_DSmAudioEvents_VolumeStereoEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_VolumeStereoDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Detaches the first VolumeStereo sink with an equal delegate and unadvises it by its
        /// stored cookie.
        /// </summary>
        public void remove_VolumeStereo(_DSmAudioEvents_VolumeStereoEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_VolumeStereoDelegate != null) && ((sink.m_VolumeStereoDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a handler that receives the byte array the component sends with each
        /// AppModeData event.
        /// </summary>
        public void add_AppModeData(_DSmAudioEvents_AppModeDataEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _DSmAudioEvents_SinkHelper newSink = new _DSmAudioEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_AppModeDataDelegate = value;
                m_aEventSinkHelpers.Add(newSink);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The final removal of any kind also clears the list, so a later add here starts with a
        /// fresh Init.
        /// </summary>
        public void remove_AppModeData(_DSmAudioEvents_AppModeDataEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int iSink = 0;
                    int sinkCount = m_aEventSinkHelpers.Count;
                    if (iSink < sinkCount)
                    {
                        do
                        {
                            _DSmAudioEvents_SinkHelper sink = (_DSmAudioEvents_SinkHelper)m_aEventSinkHelpers[iSink];
                            if ((sink.m_AppModeDataDelegate != null) && ((sink.m_AppModeDataDelegate.Equals(value) == true)))
                            {
                                m_aEventSinkHelpers.RemoveAt(iSink);
                                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                                if (sinkCount <= 1)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            iSink = (iSink + 1);
                        }
                        while (iSink < sinkCount);
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only casts the given object, and no connection point is looked up until the first add.
        /// An object that does not support IConnectionPointContainer fails this cast with an
        /// InvalidCastException.
        /// </summary>
        public _DSmAudioEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }

        /// <summary>
        /// Runs the finalizer logic directly, then tells the garbage collector not to run it again
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            ReleaseSinks();
            System.GC.SuppressFinalize(this);
        }
    }
}

/*
 * Implements the .NET side of the engine's event interface. Each event accessor passes a subscribe
 * or unsubscribe straight to the provider's matching add_ or remove_ method. ReleaseSinks tears
 * the connections down. The sink list and the connection point are state shared across the
 * provider; ReleaseSinks takes the provider's monitor, unadvises each sink by its cookie, releases
 * the connection point and then sets both fields to null.
 */
namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The second half of the event provider: the event accessors of _DSmAudioEvents_Event, which hand on
    /// to the add_/remove_ methods, and the clean-up that unadvises every sink and releases the connection point.
    /// </summary>
    internal sealed partial class _DSmAudioEvents_EventProvider
    {
        /// <summary>
        /// Runs on finalization, so connections that are still advised when the provider is
        /// collected get undone without an explicit call.
        /// </summary>
        ~_DSmAudioEvents_EventProvider()
        {
            ReleaseSinks();
        }

        private void ReleaseSinks()
        {
            // Locks on the provider instance itself; the Exit in the finally block pairs with this
            // Enter on every path.
            System.Threading.Monitor.Enter(this);
            try
            {
                // With no connection point there is nothing to unadvise, so only the fields are
                // cleared below.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DSmAudioEvents_SinkHelper sink in m_aEventSinkHelpers)
                    {
                        // The cookie is the value the connection point returned when this sink was
                        // advised, and Unadvise needs it to find the connection.
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    // Releases the runtime callable wrapper's reference to the connection point
                    // after the sinks have been unadvised.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Any exception above has been caught and discarded, so these fields are cleared
                // in every case and the provider holds neither a connection point nor a sink list
                // afterwards.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Explicit implementations of the interface's events; each only forwards the delegate, so
        /// the subscription logic lives in the add_ and remove_ methods.
        /// </summary>
        event _DSmAudioEvents_ControlDeviceEventHandler _DSmAudioEvents_Event.ControlDevice
        {
            add { add_ControlDevice(value); }
            remove { remove_ControlDevice(value); }
        }

        event _DSmAudioEvents_EOSEventHandler _DSmAudioEvents_Event.EOS
        {
            add { add_EOS(value); }
            remove { remove_EOS(value); }
        }

        event _DSmAudioEvents_ErrorEventHandler _DSmAudioEvents_Event.Error
        {
            add { add_Error(value); }
            remove { remove_Error(value); }
        }

        event _DSmAudioEvents_RecordModeEventHandler _DSmAudioEvents_Event.RecordMode
        {
            add { add_RecordMode(value); }
            remove { remove_RecordMode(value); }
        }

        /// <summary>
        /// The interface names this event _DSmAudioEvents_Event_SoundLength, but it forwards to
        /// add_SoundLength and remove_SoundLength, as the State event further down does with
        /// add_State.
        /// </summary>
        event _DSmAudioEvents_SoundLengthEventHandler _DSmAudioEvents_Event._DSmAudioEvents_Event_SoundLength
        {
            add { add_SoundLength(value); }
            remove { remove_SoundLength(value); }
        }

        event _DSmAudioEvents_SoundPositionEventHandler _DSmAudioEvents_Event.SoundPosition
        {
            add { add_SoundPosition(value); }
            remove { remove_SoundPosition(value); }
        }

        event _DSmAudioEvents_StateEventHandler _DSmAudioEvents_Event._DSmAudioEvents_Event_State
        {
            add { add_State(value); }
            remove { remove_State(value); }
        }

        event _DSmAudioEvents_VolumeEventHandler _DSmAudioEvents_Event.Volume
        {
            add { add_Volume(value); }
            remove { remove_Volume(value); }
        }

        event _DSmAudioEvents_DownloadLengthEventHandler _DSmAudioEvents_Event.DownloadLength
        {
            add { add_DownloadLength(value); }
            remove { remove_DownloadLength(value); }
        }

        event _DSmAudioEvents_SpokenInstructionEventHandler _DSmAudioEvents_Event.SpokenInstruction
        {
            add { add_SpokenInstruction(value); }
            remove { remove_SpokenInstruction(value); }
        }

        event _DSmAudioEvents_VolumeStereoEventHandler _DSmAudioEvents_Event.VolumeStereo
        {
            add { add_VolumeStereo(value); }
            remove { remove_VolumeStereo(value); }
        }

        event _DSmAudioEvents_AppModeDataEventHandler _DSmAudioEvents_Event.AppModeData
        {
            add { add_AppModeData(value); }
            remove { remove_AppModeData(value); }
        }
    }
}

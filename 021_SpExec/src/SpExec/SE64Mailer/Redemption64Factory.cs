/*
 * Exposes the helper's mail operations to the calling application as a remoted object: callers in
 * another process reach this instance through a .NET Remoting proxy. GetNewSession hands out a new
 * Redemption64Controller for each mail session, and GetProfileNames walks ProfMan's profile
 * collection. Both the session's SessionClosed event and ExitHostProcess lead to
 * Program.ExitApplication, so the helper process lives only as long as the caller needs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using SpExec.Email.Mapi.Shared;

namespace SpExec.SE64Mailer
{
    public class Redemption64Factory : MarshalByRefObject, ISERedemptionFactory
    {
        /// <summary>
        /// Get a new redemption session (each session instance reperesents one Mail POS session)
        /// </summary>
        /// <returns>A new redemption interface</returns>
        
        public ISERedemptionSession GetNewSession()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            // Each call builds a separate controller; nothing is pooled or shared between
            // sessions.
            Redemption64Controller redemption = new Redemption64Controller();
            // Closing any session that came from here ends the whole helper process, not just that
            // session.
            redemption.SessionClosed += Program.ExitApplication;
            return redemption;
        }

        /// <summary>
        /// Gets the names of all the profiles.
        /// </summary>
        /// <returns>An array of the profile names</returns>
        public string[] GetProfileNames()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                List<string> profileNames = new List<string>();

                try
                {
                    // The index starts at 1, so the loop runs from 1 through Count inclusive. For
                    // example, with three profiles it reads profs[1], profs[2] and profs[3].
                    ProfMan.ProfilesClass profs = new ProfMan.ProfilesClass();

                    try
                    {
                        //note: profile index is 1 based.
                        for (int i = 1; i <= profs.Count; i++)
                        {
                            ProfMan.Profile prof = profs[i] as ProfMan.Profile;

                            if (prof != null)
                            {
                                try
                                {
                                    profileNames.Add(prof.Name);
                                }
                                finally
                                {
                                    // Each profile COM object is released in a finally block, so
                                    // it is freed even if reading Name throws.
                                    Marshal.ReleaseComObject(prof);
                                }
                            }
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(profs);
                    }
                }
                catch(Exception ex)
                {
                    // A failure is logged and not rethrown. The caller gets the names collected
                    // before the failure, or an empty array if none were read.
                    Zentevik.GALNENIA.SpeechExec.Trace.LogError("Error in Redemption64Factory.GetProfileNames 64-bit code path", ex);
                }

                return profileNames.ToArray();
            }
            finally
            {
                // This runs on every exit path. With no format string the entry reads
                // "Redemption64Factory.GetProfileNames finished()".
                Zentevik.GALNENIA.SpeechExec.Trace.LogReturn(this.GetType().Name, MethodBase.GetCurrentMethod().Name + " finished");
            }
        }

        /// <summary>
        /// As Mail POS can have it's own lifetime, it needs to called to kill out the host process.
        /// </summary>
        public void ExitHostProcess()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            // Lets the caller end the helper directly when its mail session has a lifetime of its
            // own.
            Program.ExitApplication();
        }
    }
}

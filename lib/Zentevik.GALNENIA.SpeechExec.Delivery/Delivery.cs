/*
 * Moves items through folders on disk. PrepareSendDictation and PrepareSendNotification create a
 * uniquely named item folder and a template pointing at it. SubmitItem moves that folder into the
 * outbox and writes the template beside the files. SendEmailsNow and SendFtpNow read every outbox
 * folder back, send the items of their kind through the plug-in each one names, then move each
 * item to sent items or delete it. Initialize must run first: with no outbox, SubmitItem throws
 * and sending reports nothing. The quick-send methods skip the outbox, and every dialog goes
 * through one helper that finds an owner and raises the displayed and closed events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.Delivery.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>
    /// The delivery subsystem. Items are prepared in a folder of their own (the dictation and its attachments),
    /// submitted to the outbox (the folder plus the item's XML) and sent by the plug-in they name when the
    /// e-mails or the uploads are sent; sent items move to the sent items folder, failed ones stay in the outbox.
    /// Dial-up networking does not exist here: no dial-up connection is ever available.
    /// </summary>
    public class Delivery
    {
        /// <summary>
        /// Written into each outbox item folder by SubmitItem; sendNow reads it back and leaves it
        /// out of the files given to the plug-in.
        /// </summary>
        private const string ItemFileName = "item.dlv";
        /// <summary>
        /// Used for item folders only when no receiving folder is set; DeleteTempDirectories
        /// removes it with everything inside.
        /// </summary>
        private static readonly string s_tempRoot = Path.Combine(Path.GetTempPath(), "SEDeliveryTemp");

        /// <summary>
        /// Keyed by each plug-in's ID, with the default case-sensitive comparer; ToDictionary
        /// throws at construction if two plug-ins share an ID.
        /// </summary>
        private readonly Dictionary<string, DeliveryPlugIn> m_plugIns = new DeliveryPlugIn[]
        {
            new MailClientPlugIn("PlugInSMAPI", "Simple MAPI"),
            new MailClientPlugIn("PlugInMAPI", "Extended MAPI"),
            new MailClientPlugIn("PlugInNotes", "Lotus Notes"),
            new MailClientPlugIn("PlugInGroupwise", "GroupWise"),
            new SMTPPlugIn(),
            new FTPPlugIn(),
        }.ToDictionary(p => p.ID);

        /// <summary>
        /// An empty string means the folder is not set; Initialize maps null to empty, so the later
        /// checks compare only with "".
        /// </summary>
        private string m_outbox = "";
        private string m_sentItems = "";
        private string m_receivingPath = "";

        public event RequestWindowHandleEventHandler RequestWindowHandle;
        public event DeliveryProgressDelegate DeliveryProgressEvent;
        public event EventHandler DeliveryCustomWindowDisplayed;
        public event EventHandler DeliveryCustomWindowClosed;

        public bool UseDialUpConnection { get; set; }

        public string DialUpProfile { get; set; }

        public bool WarnBeforeSwitchingToDialUpConnection { get; set; }

        public bool HangUpAfterTransmissionHasBeenFinished { get; set; }

        /// <summary>Sets the folders: items are prepared in the receiving folder, queued in the outbox and kept in sent items (deleted when that is empty).</summary>
        public void Initialize(DictationPropertyControl dictPropController, string sInbox, string sOutbox,
            string sSentItems, string sReceivingPath, string sLocalPreferencesFile)
        {
            m_outbox = sOutbox ?? "";
            m_sentItems = sSentItems ?? "";
            m_receivingPath = sReceivingPath ?? "";
        }

        /// <summary>Deletes the item folders left in the delivery's own temp folder.</summary>
        public static void DeleteTempDirectories()
        {
            // A recursive delete, which throws if a file inside is still in use. Item folders
            // under a receiving folder are not touched.
            if (Directory.Exists(s_tempRoot))
                Directory.Delete(s_tempRoot, true);
        }

        private DeliveryPlugIn plugIn(string sPlugInId)
        {
            // A null id is looked up as "", which matches no plug-in, so null and unknown ids both
            // raise ExBaseDeliveryException instead of ArgumentNullException.
            if (!m_plugIns.TryGetValue(sPlugInId ?? "", out DeliveryPlugIn result))
                throw new ExBaseDeliveryException("Unknown delivery plug-in: " + sPlugInId);
            return result;
        }

        /// <summary>
        /// Returns the dictionary's own plug-in instance, so changes made through it affect later
        /// sends and tests.
        /// </summary>
        public object GetPlugIn(string sPlugInId)
        {
            return plugIn(sPlugInId);
        }

        public void ApplyXMLSettingsString(string sPlugInId, string sXML)
        {
            plugIn(sPlugInId).ApplyXMLSettingsString(sXML);
        }

        /// <summary>
        /// Any incoming value of rsXML is ignored and replaced by the plug-in's current settings.
        /// </summary>
        public void FetchXMLSettingsString(string sPlugInId, ref string rsXML)
        {
            rsXML = plugIn(sPlugInId).FetchXMLSettingsString();
        }

        /// <summary>Tests the plug-ins that were given settings; the tables get a short and a full result per plug-in.</summary>
        public bool TestPlugins(Hashtable results, Hashtable fullResults)
        {
            bool allPassed = true;
            // Only plug-ins whose Configured flag is set are tested. Unconfigured ones get no
            // entry in either table, and with none configured the result is true.
            foreach (DeliveryPlugIn item in m_plugIns.Values.Where(p => p.Configured))
            {
                try
                {
                    item.Test();
                    // On success both tables get the same "OK".
                    results[item.ID] = fullResults[item.ID] = "OK";
                }
                catch (Exception ex)
                {
                    // Every exception is caught, so one failing plug-in does not stop the rest.
                    // The short table gets the message and the full table gets ex.ToString() with
                    // its stack trace.
                    results[item.ID] = ex.Message;
                    fullResults[item.ID] = ex.ToString();
                    allPassed = false;
                }
            }
            return allPassed;
        }

        #region preparing and submitting items

        private string createItemFolder()
        {
            // Named "DLV" plus the GUID's 32 hex digits without hyphens, so SubmitItem and sendNow
            // can reuse the bare folder name in the outbox and sent items.
            string folder = Path.Combine(m_receivingPath != "" ? m_receivingPath : s_tempRoot, "DLV" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public void PrepareSendDictation(string sPlugInId, ref TemplateClass template, out string sOriginalGUID)
        {
            // Called only to validate the id: an unknown plug-in throws before any template or
            // folder exists.
            plugIn(sPlugInId);
            // Only the FTP id gets an FTP_Template; every other plug-in, SMTP included, gets a
            // mail template, and sendNow later picks items by this type.
            template = sPlugInId == "PlugInFTP" ? new FTP_Template() : (TemplateClass)new MailTemplateClass();
            template.PlugInID = sPlugInId;
            template.AttachmentPath = createItemFolder();
            // A fresh GUID that has no link to the item folder's name.
            sOriginalGUID = Guid.NewGuid().ToString();
        }

        public void PrepareSendNotification(string sPlugInId, string sDictFile, ref TemplateClass template)
        {
            plugIn(sPlugInId);
            // Always a mail template, so the item is picked up by SendEmailsNow whichever plug-in
            // it names.
            template = new MailTemplateClass { PlugInID = sPlugInId, DictationFile = sDictFile, AttachmentPath = createItemFolder() };
        }

        /// <summary>Moves a prepared item with its files into the outbox.</summary>
        public void SubmitItem(TemplateClass template)
        {
            if (m_outbox == "")
                throw new ExBaseDeliveryException("No outbox folder is set.");
            string source = template.AttachmentPath;
            // TrimEnd drops a trailing separator so GetFileName returns the folder name rather
            // than "": a source ending in "DLVab12\" gives "DLVab12".
            string target = Path.Combine(m_outbox, Path.GetFileName(source.TrimEnd('\\', '/')));
            moveFolder(source, target);
            // Pointed at the outbox before the XML is written, so the stored item names its new
            // folder.
            template.AttachmentPath = target;
            File.WriteAllText(Path.Combine(target, ItemFileName), template.ToXml());
        }

        private static void moveFolder(string source, string target)
        {
            // Copies only top-level files, overwriting same-named ones. Subfolders are deleted
            // with the source, not copied. If a copy throws, the source is still whole because the
            // delete comes last.
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            Directory.Delete(source, true);
        }

        #endregion

        #region sending

        public void SendEmailsNow(ref bool bErrorOccurred, out DeliveryFailInfo[] failInfos)
        {
            // Sends mail items only; bErrorOccurred is overwritten rather than combined with its
            // incoming value.
            failInfos = sendNow(false);
            bErrorOccurred = failInfos.Length > 0;
        }

        public void SendFtpNow(ref bool bErrorOccurred, out DeliveryFailInfo[] failInfos)
        {
            // Sends FTP_Template items only, with the same overwrite of bErrorOccurred.
            failInfos = sendNow(true);
            bErrorOccurred = failInfos.Length > 0;
        }

        private DeliveryFailInfo[] sendNow(bool bFtp)
        {
            var fails = new List<DeliveryFailInfo>();
            // A missing outbox yields an empty list, which the callers read as no error.
            if (m_outbox == "" || !Directory.Exists(m_outbox))
                return fails.ToArray();

            var items = new List<TemplateClass>();
            // Every item folder is read on both the mail run and the FTP run, before the items are
            // sorted by kind.
            foreach (string folder in Directory.GetDirectories(m_outbox))
            {
                try
                {
                    TemplateClass item = TemplateClass.FromXml(File.ReadAllText(Path.Combine(folder, ItemFileName)));
                    item.AttachmentPath = folder;
                    // The "is" test binds tighter than "==", so this keeps FTP items when bFtp is
                    // true and all other items when it is false.
                    if (item is FTP_Template == bFtp)
                        items.Add(item);
                }
                catch (Exception ex)
                {
                    // A folder whose item.dlv is missing or unreadable is reported by folder name
                    // and left in place, so it is reported again on the next run.
                    fails.Add(new DeliveryFailInfo(DeliveryFailInfoType.Unspecified, Path.GetFileName(folder), ex.Message));
                }
            }

            for (int i = 0; i < items.Count; i++)
            {
                TemplateClass item = items[i];
                try
                {
                    // Only top-level files are passed to the plug-in, with the item file excluded.
                    string[] files = Directory.GetFiles(item.AttachmentPath).Where(f => Path.GetFileName(f) != ItemFileName).ToArray();
                    plugIn(item.PlugInID).Send(item, files);
                    // After a successful send the folder moves to sent items under the same name,
                    // or is deleted when no sent items folder is set; a failed send leaves it in
                    // the outbox for the next run.
                    if (m_sentItems != "")
                        moveFolder(item.AttachmentPath, Path.Combine(m_sentItems, Path.GetFileName(item.AttachmentPath)));
                    else
                        Directory.Delete(item.AttachmentPath, true);
                }
                catch (Exception ex)
                {
                    fails.Add(new DeliveryFailInfo(bFtp ? DeliveryFailInfoType.Ftp : DeliveryFailInfoType.Email, item.DictationFile, ex.Message));
                }

                // Raised after each item, whether it failed or not: with 4 items it reports 25,
                // 50, 75 and 100. Inside the loop items.Count is at least 1, so the division is
                // safe.
                var progress = new DeliveryProgressEventArgs { iPercentageCompleted = (i + 1) * 100 / items.Count };
                DeliveryProgressEvent?.Invoke(progress);
                // A handler that sets Cancel stops the run before the next item; unsent items stay
                // in the outbox and the failures so far are returned.
                if (progress.Cancel)
                    break;
            }
            return fails.ToArray();
        }

        #endregion

        #region sending with the default mail program

        private static MailTemplateClass createQuickSendMail(string sMailSettingsXML)
        {
            var mail = new MailTemplateClass();
            // Null or blank settings XML leaves the new mail with its default values.
            if (!string.IsNullOrWhiteSpace(sMailSettingsXML))
                mail.ApplySettingsAsXML(sMailSettingsXML, false);
            return mail;
        }

        public bool QuickSend(string[] arrAttachments, string sMailSettingsXML, string sDictationNames, enMsgTypes msgType)
        {
            MailTemplateClass mail = createQuickSendMail(sMailSettingsXML);
            mail.Attachments = arrAttachments;
            // The dictation names become the subject only when the settings supplied none.
            if (string.IsNullOrEmpty(mail.Subject))
                mail.Subject = sDictationNames;
            return SendMailWithDefaultProgramWrapper.SendMail(mail);
        }

        public bool QuickSendDictationContentWithDefaultProgram(string sContent, string sMailSettingsXML)
        {
            MailTemplateClass mail = createQuickSendMail(sMailSettingsXML);
            mail.BodyText = sContent;
            return SendMailWithDefaultProgramWrapper.SendMail(mail);
        }

        public bool QuickSendDictationDocumentWithDefaultProgram(string sFilePath, string sMailSettingsXML)
        {
            MailTemplateClass mail = createQuickSendMail(sMailSettingsXML);
            mail.Attachments = new[] { sFilePath };
            // Unlike QuickSend, the file name replaces any subject taken from the settings.
            mail.Subject = Path.GetFileName(sFilePath);
            return SendMailWithDefaultProgramWrapper.SendMail(mail);
        }

        public bool QuickSendNotification(string[] arrXmlFileSpecs, string sMailSettingsXML, string[] arrRecipients)
        {
            MailTemplateClass mail = createQuickSendMail(sMailSettingsXML);
            mail.To = arrRecipients;
            mail.Attachments = arrXmlFileSpecs;
            // The attachment names without extension, joined with "; ": a.xml and b.xml give "a;
            // b"; this replaces any subject from the settings.
            mail.Subject = string.Join("; ", arrXmlFileSpecs.Select(Path.GetFileNameWithoutExtension));
            return SendMailWithDefaultProgramWrapper.SendMail(mail);
        }

        #endregion

        #region dialogs

        private DialogResult showDialog(Form dialog, IWin32Window owner)
        {
            // With no owner given, a RequestWindowHandle handler may supply one; a handle of 0, or
            // no handler at all, leaves the dialog unowned.
            if (owner == null)
            {
                var request = new RequestWindowHandleEventArgs();
                RequestWindowHandle?.Invoke(request);
                if (request.Handle != 0)
                    owner = new OwnerWindow((IntPtr)request.Handle);
            }
            // Raised before ShowDialog, so handlers can react while the modal window is up.
            DeliveryCustomWindowDisplayed?.Invoke(this, EventArgs.Empty);
            try
            {
                return dialog.ShowDialog(owner);
            }
            finally
            {
                // Runs in finally, so once Displayed has been raised a Closed follows even if
                // ShowDialog throws.
                DeliveryCustomWindowClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Lets the user edit a plug-in's settings, starting from <paramref name="rsSettingsAsXML"/> when <paramref name="bStartFromGivenSettings"/> is set.</summary>
        public void DisplayConfigurationDialog(IWin32Window owner, string sPlugInId, bool bStartFromGivenSettings,
            ref string rsSettingsAsXML, ref bool rbApplied)
        {
            DeliveryPlugIn item = plugIn(sPlugInId);
            // The given XML is used only when requested and non-blank; otherwise the plug-in's
            // current settings are used. Malformed XML throws before any dialog appears.
            XElement given = bStartFromGivenSettings && !string.IsNullOrWhiteSpace(rsSettingsAsXML)
                ? XElement.Parse(rsSettingsAsXML) : XElement.Parse(item.FetchXMLSettingsString());
            // Keeps exactly the plug-in's setting names, in their order. Settings with Host=x and
            // an extra element, for names Host and Port, give Host=x and an empty Port, and the
            // extra element is dropped.
            string start = new XElement("Settings", item.SettingNames.Select(n => new XElement(n, (string)given.Element(n) ?? ""))).ToString();
            using (var dialog = new FrmPlugInSettings(sPlugInId, start))
            {
                // rsSettingsAsXML changes only on OK, and the new settings are returned, not
                // applied to the plug-in here.
                rbApplied = showDialog(dialog, owner) == DialogResult.OK;
                if (rbApplied)
                    rsSettingsAsXML = dialog.SettingsXML;
            }
        }

        public void DisplayPreconfigureSendDialog(IWin32Window owner, string sPlugInId, ref string rsContentsAsXML, ref bool rbCancelled)
        {
            // Validates the id only; an unknown plug-in throws before the dialog is created.
            plugIn(sPlugInId);
            displayMailContents(owner, new FrmEmailContentsConfig { ActiveMailProfilePluginID = sPlugInId }, ref rsContentsAsXML, ref rbCancelled);
        }

        public void DisplayPreconfigureSendDialogForQuickSend(IWin32Window owner, ref string rsContentsAsXML, ref bool rbCancelled)
        {
            displayMailContents(owner, new FrmEmailContentsConfig { QuickSend = true }, ref rsContentsAsXML, ref rbCancelled);
        }

        private void displayMailContents(IWin32Window owner, FrmEmailContentsConfig dialog, ref string rsContentsAsXML, ref bool rbCancelled)
        {
            // Disposes the form the caller passed in, so each call needs a new instance.
            using (dialog)
            {
                dialog.MailContentsXML = rsContentsAsXML;
                // Any result other than OK, including closing the window, counts as cancelled and
                // leaves the XML unchanged.
                rbCancelled = showDialog(dialog, owner) != DialogResult.OK;
                if (!rbCancelled)
                    rsContentsAsXML = dialog.MailContentsXML;
            }
        }

        /// <summary>Shows how a dictation was delivered, from the delivery XML stored with it.</summary>
        public void DisplayDeliveryItem(IWin32Window owner, string sDictFileName, string sDeliveryInfo)
        {
            string text = sDeliveryInfo ?? "";
            try
            {
                // If the text is not delivery XML, FromXml throws and the raw text is shown as it
                // is (empty for null).
                TemplateClass item = TemplateClass.FromXml(text);
                var mail = item as MailTemplateClass;
                var ftp = item as FTP_Template;
                // Mail items show their recipients and subject; any other item is shown as FTP
                // server and path.
                text = mail != null
                    ? "To: " + string.Join("; ", mail.To) + "\r\nSubject: " + mail.Subject
                    : "FTP: " + ftp?.FTPServer + "/" + ftp?.MainPath;
            }
            catch (Exception)
            {
                // not delivery XML: shown as it is
            }
            MessageBox.Show(owner, text, sDictFileName);
        }

        /// <summary>
        /// Wraps a raw handle from RequestWindowHandle so that ShowDialog can take it as the owner.
        /// </summary>
        private class OwnerWindow : IWin32Window
        {
            internal OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }

        #endregion

        #region dial-up

        public string[] GetAvailableDialUpConnections()
        {
            return new string[0];
        }

        public void PrepareDialUpConnectionIfNecessary()
        {
            // GetAvailableDialUpConnections always returns an empty array, so this throws whenever
            // UseDialUpConnection is set and does nothing otherwise.
            if (UseDialUpConnection && !GetAvailableDialUpConnections().Contains(DialUpProfile))
                throw new ExBaseDeliveryException("The dial-up connection '" + DialUpProfile + "' is not available.");
        }

        public void CloseDialUpConnectionIfNecessary()
        {
        }

        #endregion
    }
}

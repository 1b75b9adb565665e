using System;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common;
using System.Xml.XPath;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client
{
    public class WebDriveDictationProperty : IDictationProperty, IDictationPropertyCustomGetSet
    {
        #region fields
        private string _audioFileName;
        private string _xmlFileName;
        private string _mainDocumentFileName;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WebDriveDictationProperty" /> class.
        /// </summary>
        /// <param name="audioFileName">Name of the audio file.</param>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <param name="mainDocumentFileName">Name of the main document file.</param>
        public WebDriveDictationProperty(string audioFileName, string xmlFileName, string mainDocumentFileName)
        {
            _audioFileName = audioFileName;
            _xmlFileName = xmlFileName;
            _mainDocumentFileName = mainDocumentFileName;
        }
        #endregion

        #region methods

        /// <summary>
        /// Gets the dictation property identifiers. Not supported.
        /// </summary>
        /// <returns>throw exception.</returns>
        public void GetDictationPropertyIdentifiers(ref string[] alProperties)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Save content of dictation
        /// concrete implementation of interface IDictationProperty
        /// </summary>
        public void SaveDictationProperties()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This function saves a property, given as saveMode parameter, to the dictation file
        /// </summary>
        public void SaveDictationProperties(enPropertySaveMode saveMode)
        {
            throw new NotImplementedException();
        }

        public void GetCustomProperty(String sIdentifier, bool bNullEnabled, ref Object roValue)
        {
            throw new NotImplementedException();
        }

        public void GetCustomProperty(String sIdentifier, ref Object roValue)
        {
            throw new NotImplementedException();
        }

        public void SetCustomProperty(String sIdentifier, Object oValue)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the name of the dictation file.
        /// </summary>
        /// <value>
        /// The name of the dictation file.
        /// </value>
        public string DictationFileName
        {
            get { return _audioFileName; }
        }

        /// <summary>
        /// Gets the name of the special instruction file.
        /// </summary>
        /// <value>
        /// The name of the special instruction file.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string SpecialInstructionFileName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the name of the XML file.
        /// </summary>
        /// <value>
        /// The name of the XML file.
        /// </value>
        public string XMLFileName
        {
            get { return _xmlFileName; }
        }

        /// <summary>
        /// Gets the length of the special instruction.
        /// </summary>
        /// <value>
        /// The length of the special instruction.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int SpecialInstructionLength
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the length of the dictation.
        /// </summary>
        /// <value>
        /// The length of the dictation.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int DictationLength
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the creation date time.
        /// </summary>
        /// <value>
        /// The creation date time.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public DateTime CreationDateTime
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the last modification date time.
        /// </summary>
        /// <value>
        /// The last modification date time.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public DateTime LastModificationDateTime
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public enDictationState State
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="WebDriveDictationProperty"/> is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool Locked
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the last name of the user.
        /// </summary>
        /// <value>
        /// The last name of the user.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string LastUserName
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="WebDriveDictationProperty"/> is encrypted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if encrypted; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool Encrypted
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the delivery.
        /// </summary>
        /// <value>
        /// The delivery.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Delivery
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the send notifications.
        /// </summary>
        /// <value>
        /// The send notifications.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>  
        public int[] SendNotifications
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ask for notification attachments].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ask for notification attachments]; otherwise, <c>false</c>.
        /// </value>
        public bool AskForNotificationAttachments
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the notification reply to addresses.
        /// </summary>
        /// <value>
        /// The notification reply to addresses.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string[] NotificationReplyToAddresses
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>
        /// The author.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Author
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the revision author.
        /// </summary>
        /// <value>
        /// The revision author.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string RevisionAuthor
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Title
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword.
        /// </summary>
        /// <value>
        /// The keyword.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Comment
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int Priority
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether EOL (End of Life).
        /// A dictation is considered EOL, when all attached document are EOL
        /// </summary>
        /// <value><c>true</c> if eol; otherwise, <c>false</c>.</value>
        public bool EOL
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword1.
        /// </summary>
        /// <value>
        /// The keyword1.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword1
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword2.
        /// </summary>
        /// <value>
        /// The keyword2.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword2
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword3.
        /// </summary>
        /// <value>
        /// The keyword3.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword3
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword4.
        /// </summary>
        /// <value>
        /// The keyword4.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword4
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the keyword5.
        /// </summary>
        /// <value>
        /// The keyword5.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Keyword5
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the label1.
        /// </summary>
        /// <value>
        /// The label1.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Label1
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the label2.
        /// </summary>
        /// <value>
        /// The label2.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Label2
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the barcode.
        /// </summary>
        /// <value>
        /// The barcode.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Barcode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the download date.
        /// </summary>
        /// <value>
        /// The download date.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public DateTime DownloadDate
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the dictation position.
        /// </summary>
        /// <value>
        /// The dictation position.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int DictationPosition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the transcription position.
        /// </summary>
        /// <value>
        /// The transcription position.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int TranscriptionPosition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the worktype.
        /// </summary>
        /// <value>
        /// The worktype.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Worktype
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the transcriptionist.
        /// </summary>
        /// <value>
        /// The transcriptionist.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Transcriptionist
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the dictation id.
        /// </summary>
        /// <value>
        /// The dictation id.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string DictationId
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the department.
        /// </summary>
        /// <value>
        /// The department.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Department
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the custom1.
        /// </summary>
        /// <value>
        /// The custom1.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Custom1
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the custom2.
        /// </summary>
        /// <value>
        /// The custom2.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Custom2
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the custom3.
        /// </summary>
        /// <value>
        /// The custom3.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Custom3
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the custom4.
        /// </summary>
        /// <value>
        /// The custom4.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Custom4
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the custom5.
        /// </summary>
        /// <value>
        /// The custom5.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Custom5
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the dictation history.
        /// </summary>
        /// <value>
        /// The dictation history.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string DictationHistory
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the name of the main document file.
        /// </summary>
        /// <value>
        /// The name of the main document file.
        /// </value>
        public string MainDocumentFileName
        {
            get { return _mainDocumentFileName; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the attached documents.
        /// </summary>
        /// <value>
        /// The attached documents.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string[] AttachedDocuments
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the document type property i ds.
        /// </summary>
        /// <value>
        /// The document type property i ds.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string[] DocumentTypePropertyIDs
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is queued for speech recognition.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is queued for speech recognition; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsSrDictation
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is queued for recognition.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is queued for recognition; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsQueuedForRecognition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is queued for recognition by.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is queued for recognition by; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string QueuedForRecognitionBy
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the recognition position.
        /// </summary>
        /// <value>
        /// The recognition position.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int RecognitionPosition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the correction position.
        /// </summary>
        /// <value>
        /// The correction position.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int CorrectionPosition
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the sr information.
        /// </summary>
        /// <value>
        /// The sr information.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string SRInformation
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the recorded with.
        /// </summary>
        /// <value>
        /// The recorded with.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public RecordingSource RecordedWith
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [word analyzing done].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [word analyzing done]; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool WordAnalyzingDone
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string Category
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the type of the dictation.
        /// </summary>
        /// <value>
        /// The type of the dictation.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public DictationType DictationType
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the number of speakers.
        /// </summary>
        /// <value>
        /// The number of speakers.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public NumberOfSpeakers NumberOfSpeakers
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the SE live last dictation error text.
        /// </summary>
        /// <value>
        /// The SE live last dictation error text.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string SELiveLastDictationErrorText
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the SE live last error code.
        /// </summary>
        /// <value>
        /// The SE live last error code.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public int SELiveLastDictationErrorCode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the SE live speech rec language code6 char.
        /// </summary>
        /// <value>
        /// The SE live speech rec language code6 char.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string SELiveSpeechRecLanguageCode6Char
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column1 content.
        /// </summary>
        /// <value>
        /// The list column1 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn1Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column2content.
        /// </summary>
        /// <value>
        /// The list column2content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn2Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column3 content.
        /// </summary>
        /// <value>
        /// The list column3 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn3Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column4 content.
        /// </summary>
        /// <value>
        /// The list column4 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn4Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column5 content.
        /// </summary>
        /// <value>
        /// The list column5 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn5Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column6 content.
        /// </summary>
        /// <value>
        /// The list column6 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn6Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column7 content.
        /// </summary>
        /// <value>
        /// The list column7 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn7Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column8 content.
        /// </summary>
        /// <value>
        /// The list column8 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn8Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column9 content.
        /// </summary>
        /// <value>
        /// The list column9 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn9Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets the list column10 content.
        /// </summary>
        /// <value>
        /// The list column10 content.
        /// </value>
        /// <exception cref="System.NotImplementedException"></exception>
        public string ListColumn10Content
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        #endregion

        #region internal implementation
        public static WebDriveDictationProperty CreateFromXml(string xmlFilePath)
        {
            Trace.LogEnter("WebDriveDictationProperty", "CreateFromXml", "{0}", xmlFilePath);

            string mainDocumentFileName = String.Empty;

            XPathDocument xmlDoc = new XPathDocument(xmlFilePath);
            XPathNavigator xNav = xmlDoc.CreateNavigator();
            XPathNodeIterator iter = xNav.Select("/NewDataSet/DictationProperties[PropertyIdentifier='MainDocumentFileName']/PropertyValue");
            if (iter.MoveNext())
                mainDocumentFileName = iter.Current.Value;

            return new WebDriveDictationProperty(DirectoryHelper.getFullFileNameWithoutExtension(xmlFilePath), xmlFilePath, mainDocumentFileName);
        }

        #endregion
    }
}

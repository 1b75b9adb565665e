namespace SpExec.Common.Profiles
{
    /// <summary>An author a user dictates for: name, password, file naming, destination and default dictation properties.</summary>
    public class AuthorProfile : ProfileBase
    {
        public string AuthorName { get; set; }

        public string Password { get; set; }

        /// <summary>The default dictation properties (Base64 of their XML).</summary>
        public string DefaultDictationProperties { get; set; }

        public bool UseDestinationFolder { get; set; }

        public string DestinationFolder { get; set; }

        public string FileNamePrefix { get; set; }

        public int FileCounterWidth { get; set; }

        public override string Key
        {
            get { return AuthorName; }
        }
    }
}

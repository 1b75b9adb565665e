namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>A stored delivery profile: its name (the key the active-profile settings hold) and the settings of its delivery plug-in as XML.</summary>
    public abstract class DeliveryProfileBase : ProfileBase
    {
        public string ProfileName { get; set; }

        /// <summary>The plug-in's settings as XML; empty until the profile was configured.</summary>
        public string SpecialSettingString { get; set; } = "";

        public override string Key
        {
            get { return ProfileName; }
        }
    }
}

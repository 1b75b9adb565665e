using System;
using System.Collections.Generic;

namespace SpExec.Common.Profiles
{
    /// <summary>Profiles in order, found by position or by key (case-insensitive).</summary>
    public class ProfileCollection : List<ProfileBase>
    {
        public ProfileBase this[string key]
        {
            get { return Find(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }
    }
}

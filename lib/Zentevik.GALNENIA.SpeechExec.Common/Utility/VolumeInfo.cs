using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>The volume a path lies on: its type and whether it can be written.</summary>
    public class VolumeInfo
    {
        /// <summary>Reads the volume of <paramref name="path"/>; throws for a path without a volume.</summary>
        public VolumeInfo(string path)
        {
            string root = Path.GetPathRoot(Path.GetFullPath(path));
            if (string.IsNullOrEmpty(root))
                throw new ArgumentException("The path has no volume: " + path, nameof(path));

            if (root.StartsWith(@"\\", StringComparison.Ordinal) || root.StartsWith("//", StringComparison.Ordinal))
            {
                VolumeType = VolumeTypes.Network;
                return;
            }

            switch (new DriveInfo(root).DriveType)
            {
                case DriveType.Fixed: VolumeType = VolumeTypes.Fixed; break;
                case DriveType.Removable: VolumeType = VolumeTypes.Removable; break;
                case DriveType.Network: VolumeType = VolumeTypes.Network; break;
                case DriveType.CDRom: VolumeType = VolumeTypes.CDRom; break;
                case DriveType.Ram: VolumeType = VolumeTypes.Ram; break;
                default: VolumeType = VolumeTypes.Unknown; break;
            }
        }

        public VolumeTypes VolumeType { get; private set; }

        /// <summary>Whether the volume is a read-only medium.</summary>
        public bool ReadOnly
        {
            get { return VolumeType == VolumeTypes.CDRom; }
        }
    }
}

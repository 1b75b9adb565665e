/*
 * Combinable file-kind flags with no zero member; all three together equal 7.
 */
using System;

namespace SpExec.WebDrive.Client
{
    [Flags]
    public enum GetWebDriveFileTypes
    {
        Xml = 1,
        Audio = 2,
        Document = 4,
    }
}

/*
 * Combinable file-kind flags with None as zero; for example, Xml | Audio equals 3.
 */
using System;

namespace SpExec.WebDrive.Client.Controllers
{
    [Flags]
    public enum RecalculateHashFileTypes
    {
        None = 0,
        Xml = 1,
        Audio = 2,
        Document = 4
    }
}

/*
 * Two proxy choices numbered one and two, so the default value zero matches neither.
 */
namespace SpExec.WebDrive.Client
{
    public enum WebDriveConnectionProxyType
    {
        UseDefaultProxy = 1,
        CustomProxyServer = 2
    }
}

/*
 * Three error-display choices numbered one to three; zero matches none of them.
 */
namespace SpExec.WebDrive.Client.Controllers
{
    public enum ErrorHandlingType
    {
        AlwaysShowErrors = 1,
        ShowOnlyConnectionErrors = 2,
        DoNotShowErrorsAndIgnoreConnectionErrors = 3,
    }
}

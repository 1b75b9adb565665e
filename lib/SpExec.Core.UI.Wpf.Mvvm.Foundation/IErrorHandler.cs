using System;

namespace SpExec.Core.UI.Wpf.Mvvm.Foundation
{
    /// <summary>A command whose errors go to the handler its owner sets, instead of up to the caller.</summary>
    public interface IErrorHandler
    {
        Action<Exception> ErrorHandlingFunc { get; set; }
    }
}

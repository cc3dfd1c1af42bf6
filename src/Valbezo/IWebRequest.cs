using System;

namespace Valbezo
{
    /// <summary>
    /// A web service request. When it fails, it calls onFailed back, later, as a web request answers, so that
    /// ValbezoWebService can run it again.
    /// </summary>
    public interface IWebRequest
    {
        void Execute(Action<IWebRequest> onFailed);
    }
}

using System;
using System.Collections.Generic;

namespace Valbezo
{
    /// <summary>
    /// The platform's access to the carnival SDK; each call answers through its callback.
    /// </summary>
    public interface ISamsungCarnivalDriver
    {
        bool IsLoggedIn { get; }

        void Initialize(Action initCompleted);

        void Connect(Action<ESamsungCarnivalResult, List<SamsungCarnivalPrize>> onComplete);

        void MarkPrizesDelivered(List<SamsungCarnivalPrize> prizes, Action<ESamsungCarnivalResult> onComplete);

        void GetCurrentCarnivalActivity(Action<ESamsungCarnivalResult, SamsungCarnivalActivity> onComplete);

        void RequestCurrentCarnivalActivityCompletion(Action<ESamsungCarnivalResult> onComplete);
    }
}

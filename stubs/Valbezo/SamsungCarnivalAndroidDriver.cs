// Stand-in for the Android plug-in to the carnival SDK: the pending prizes and the current activity are kept in
// memory, and each call answers at once through its callback.
using System;
using System.Collections.Generic;

namespace Valbezo
{
    public class SamsungCarnivalAndroidDriver : ISamsungCarnivalDriver
    {
        public bool IsAvailable => true;

        public bool IsLoggedIn { get; private set; }

        public List<SamsungCarnivalPrize> PendingPrizes { get; } = new List<SamsungCarnivalPrize>();

        public SamsungCarnivalActivity CurrentActivity { get; set; }

        public void Initialize(Action initCompleted)
        {
            initCompleted?.Invoke();
        }

        public void Connect(Action<ESamsungCarnivalResult, List<SamsungCarnivalPrize>> onComplete)
        {
            IsLoggedIn = true;
            onComplete?.Invoke(ESamsungCarnivalResult.Success, new List<SamsungCarnivalPrize>(PendingPrizes));
        }

        public void MarkPrizesDelivered(List<SamsungCarnivalPrize> prizes, Action<ESamsungCarnivalResult> onComplete)
        {
            PendingPrizes.RemoveAll(prizes.Contains);
            onComplete?.Invoke(ESamsungCarnivalResult.Success);
        }

        public void GetCurrentCarnivalActivity(Action<ESamsungCarnivalResult, SamsungCarnivalActivity> onComplete)
        {
            onComplete?.Invoke(CurrentActivity != null ? ESamsungCarnivalResult.Success : ESamsungCarnivalResult.Error, CurrentActivity);
        }

        /// <summary>
        /// Completes the current activity; an Error when there is none.
        /// </summary>
        public void RequestCurrentCarnivalActivityCompletion(Action<ESamsungCarnivalResult> onComplete)
        {
            ESamsungCarnivalResult result = CurrentActivity != null ? ESamsungCarnivalResult.Success : ESamsungCarnivalResult.Error;
            CurrentActivity = null;
            onComplete?.Invoke(result);
        }
    }
}

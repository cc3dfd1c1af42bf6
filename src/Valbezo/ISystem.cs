using System;

namespace Valbezo
{
    /// <summary>
    /// A framework system, started once; the callback runs when it is ready.
    /// </summary>
    public interface ISystem
    {
        void Initialize(Action callback);
    }
}

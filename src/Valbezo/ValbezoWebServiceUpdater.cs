using UnityEngine;

namespace Valbezo
{
    /// <summary>
    /// Gives ValbezoWebService its frame updates.
    /// </summary>
    public class ValbezoWebServiceUpdater : MonoBehaviour
    {
        private void Update()
        {
            ValbezoWebService.Instance.Update();
        }
    }
}

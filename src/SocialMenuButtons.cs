using HighLevelFlow;
using UnityEngine;

public class SocialMenuButtons : MonoBehaviour
{
    [SerializeField]
    private GameObject _amaButton = null;
    [SerializeField]
    private GameObject _valbezoButton = null;

    private void Awake()
    {
        // if no facebook we shift up the buttons to center them (move linearly between the two position that exist)
        if (!Valbezo.FacebookSystem.Instance.IsEnabled)
        {
            // Without Facebook the buttons move up by different amounts, 0.4 and 0.2 units, so the
            // remaining ones stay centred.
            _amaButton.transform.Translate(Vector3.up * 0.4f);
            _valbezoButton.transform.Translate(Vector3.up * 0.2f);
        }
    }

}

/*
 * Declares inspector-tunable time-scale settings on a component that has no methods.
 */
using UnityEngine;
using HighLevelFlow;
using Valbezo;
using Analytics;
using ValbezoAnalytics;

public class TimeAcceleration : MonoBehaviour
{
#region Variables éditeur
    [SerializeField]
    bool _stayPressed = false;
    [SerializeField]
    private float _maxTimeScale = 4.0f;
    [SerializeField]
    private float _timeScaleMultiplier = 2.0f;
#endregion
}

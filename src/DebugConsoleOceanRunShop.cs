/*
 * Declares an empty MonoBehaviour that adds no fields or behavior.
 */
using UnityEngine;
using Valbezo;
using ValbezoAnalytics;
using Analytics;

public class DebugConsoleOceanRunShop : MonoBehaviour 
{
}

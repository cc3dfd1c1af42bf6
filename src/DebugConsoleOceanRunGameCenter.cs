/*
 * Declares an empty MonoBehaviour that adds no fields or behavior.
 */
using UnityEngine;
using Valbezo;

public class DebugConsoleOceanRunGameCenter : MonoBehaviour
{

}

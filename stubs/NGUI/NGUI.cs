// Stand-in for the NGUI user-interface library: the sprite component and the activation helper the scripts call.
using UnityEngine;

public class UISprite : MonoBehaviour
{
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

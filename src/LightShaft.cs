/*
 * Pairs a light shaft renderer with a material that is hidden from the Inspector.
 */
using UnityEngine;

public class LightShaft : MonoBehaviour
{
	public Renderer lightShaftRenderer;
	
	[HideInInspector]
	public Material material;
}

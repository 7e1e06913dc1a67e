/*
 * A global shadow switch, true by default, shared through the class.
 */
using UnityEngine;

public class _2DxFX : MonoBehaviour {
	public static bool ActiveShadow = true;
}

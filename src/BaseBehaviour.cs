/*
 * Base component that exposes its transform as cTransform and also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BaseBehaviour : MonoBehaviour {

	public Transform cTransform { get { return transform; } }
}

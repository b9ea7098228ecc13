/*
 * An empty component; Scenes adds one to the Spin panel for SpinSystem.
 */
using UnityEngine;

[System.Serializable]
public class UiAnimation : MonoBehaviour
{
}

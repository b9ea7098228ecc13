/*
 * An empty component; Scenes adds one to the inactive ErrorPopup object.
 */
using UnityEngine;

[System.Serializable]
public class PopupAnim : MonoBehaviour
{
}

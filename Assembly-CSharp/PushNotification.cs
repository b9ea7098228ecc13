/*
 * An empty component; Scenes adds one for SpinGenerator's PushNotification field.
 */
using UnityEngine;

[System.Serializable]
public class PushNotification : MonoBehaviour
{
}

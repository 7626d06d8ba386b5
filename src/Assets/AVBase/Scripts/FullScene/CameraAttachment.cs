/*
 * Empty MonoBehaviour that adds no fields, messages or methods.
 */
using UnityEngine;

public class CameraAttachment : MonoBehaviour
{
}

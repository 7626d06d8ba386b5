/*
 * MonoBehaviour with an empty body: no fields, messages or methods.
 */
using UnityEngine;

public class CutsceneAnimationObject : MonoBehaviour
{
}

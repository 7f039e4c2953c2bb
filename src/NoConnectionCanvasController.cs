/*
 * An empty MonoBehaviour with no fields or methods; it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoConnectionCanvasController : MonoBehaviour
{

}

/*
 * Declares an empty NGUI component listed under the Widget Container menu entry.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour { }

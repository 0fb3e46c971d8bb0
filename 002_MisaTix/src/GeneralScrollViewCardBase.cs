/*
 * Base for cards that a scroll view refreshes right after binding them.
 */
using UnityEngine;
using MisaTix.Unity;

public abstract class GeneralScrollViewCardBase : MonoBehaviour
{
    public abstract void Refresh();
}

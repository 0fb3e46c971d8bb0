/*
 * Extends UIRoot with a managedScale flag that can be set in the inspector.
 */
using UnityEngine;
using Spellbook.Unity.SBUI;

namespace MisaTix.Unity
{
  public class SBUIRoot
    : UIRoot
  {
    public bool managedScale = false;
  }

}

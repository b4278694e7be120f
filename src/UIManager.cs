/*
 * Holds the root transform that all views and command paths are found under, created with the
 * manager.
 */
#region

using Game.Core;
using UnityEngine;

#endregion

namespace Game.Manager
{
  public class UIManager : Singleton<UIManager>
  {
    public Transform uiLayer = new GameObject("UILayer").transform;
  }
}

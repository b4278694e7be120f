#region

using Game.Main.Controller;
using UnityEngine;

#endregion

namespace Game.Core
{
  /// <summary>
  /// The start: the first scene holds this object.
  /// </summary>
  public class Client : MonoBehaviour
  {
    public static Client Instance { get; private set; }

    private void Awake() {
      Instance = this;
    }

    private void Start() {
      new SceneController();
    }
  }
}

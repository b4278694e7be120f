#region

using UnityEngine;

#endregion

namespace Game.Main.View
{
  /// <summary>
  /// Turns the shown sun or moon slowly about z, 10 degrees a second.
  /// </summary>
  public class MapViewSunMoon : MonoBehaviour
  {
    private void Update() {
      transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z + Time.deltaTime * 10f);
    }
  }
}

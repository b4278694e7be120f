/*
 * Keeps two scales and snaps the object's local scale to one or the other. InitParams must run
 * first, or both scales are zero vectors and the object shrinks to nothing.
 */
#region

using UnityEngine;

#endregion

namespace BasicScript.Component
{
  public class ButtonObject : MonoBehaviour
  {
    private Vector3 zoomInScale;
    private Vector3 zoomOutScale;

    public void InitParams(float zoomInX, float zoomInY, float zoomOutX, float zoomOutY) {
      zoomInScale = new Vector3(zoomInX, zoomInY, 1f);
      zoomOutScale = new Vector3(zoomOutX, zoomOutY, 1f);
    }

    public void ZoomIn() {
      transform.localScale = zoomInScale;
    }

    public void ZoomOut() {
      transform.localScale = zoomOutScale;
    }
  }
}

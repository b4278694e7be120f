/*
 * Base for views built from a prefab. The first Show instantiates the prefab under the parent,
 * names it viewName, calls OnLoaded so subclasses can look up children through GetChild, and
 * activates it. Later calls only reactivate it. Hide needs an earlier Show, since transform is set
 * only there.
 */
#region

using UnityEngine;

#endregion

namespace Game.Core
{
  public class BaseView
  {
    private readonly string prefabPath;
    private readonly Transform parent;
    protected string viewName;
    protected Transform transform;

    public BaseView(string prefabPath, Transform parent) {
      this.prefabPath = prefabPath;
      this.parent = parent;
    }

    protected virtual void OnLoaded() {
    }

    protected Transform GetChild(string path) {
      return transform.Find(path);
    }

    /// <summary>Loads the prefab on the first call.</summary>
    public void Show() {
      if (transform == null) {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefabPath), parent);
        // viewName must be set in the subclass constructor before Show; PurchaseView uses
        // "PurchaseView", the name the tests look up.
        go.name = viewName;
        transform = go.transform;
        OnLoaded();
      }
      transform.gameObject.SetActive(true);
    }

    public void Hide() {
      transform.gameObject.SetActive(false);
    }
  }
}

// A plain stand-in for Unity's UI and events, which these machines lack: only what the game's code calls.
#region

using UnityEngine.Events;

#endregion

namespace UnityEngine.UI
{
  public class Image : Component
  {
    public Color color = new Color(1f, 1f, 1f, 1f);
    public float fillAmount = 1f;
  }

  public class ScrollRect : Component
  {
    public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
    private float horizontal;

    public float horizontalNormalizedPosition {
      get { return horizontal; }
      set {
        horizontal = value;
        onValueChanged.Invoke(new Vector2(value, 0f));
      }
    }
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction<T0>(T0 arg0);

  public class UnityEvent<T0>
  {
    private UnityAction<T0> calls;

    public void AddListener(UnityAction<T0> call) {
      calls += call;
    }

    public void Invoke(T0 arg0) {
      calls?.Invoke(arg0);
    }
  }
}

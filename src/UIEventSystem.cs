/*
 * Forwards its object's pointer down, up, click and exit to one delegate chain per
 * EventTriggerType. Get returns the existing component or adds one, so repeated wiring of an
 * object shares a single instance.
 */
#region

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

#endregion

namespace BasicScript.Component
{
  /// <summary>Hands its object's pointer events to the listeners added for them.</summary>
  public class UIEventSystem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
    IPointerExitHandler
  {
    /// <summary>
    /// Indexed by the enum's integer value, so every trigger type used must convert to an index
    /// below 4.
    /// </summary>
    private readonly UnityAction<BaseEventData>[] listeners = new UnityAction<BaseEventData>[4];

    public static UIEventSystem Get(GameObject go) {
      return go.GetComponent<UIEventSystem>() ?? go.AddComponent<UIEventSystem>();
    }

    public void AddEventListener(EventTriggerType type, UnityAction<BaseEventData> action) {
      // += appends: adding the same action twice calls it twice, and the first add fills a null
      // slot.
      listeners[(int)type] += action;
    }

    public void OnPointerDown(PointerEventData eventData) {
      // With no listener the slot is null and the event is dropped.
      listeners[(int)EventTriggerType.PointerDown]?.Invoke(eventData);
    }

    public void OnPointerUp(PointerEventData eventData) {
      listeners[(int)EventTriggerType.PointerUp]?.Invoke(eventData);
    }

    public void OnPointerClick(PointerEventData eventData) {
      listeners[(int)EventTriggerType.PointerClick]?.Invoke(eventData);
    }

    public void OnPointerExit(PointerEventData eventData) {
      listeners[(int)EventTriggerType.PointerExit]?.Invoke(eventData);
    }
  }
}

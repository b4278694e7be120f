// A plain stand-in for Unity's event system, which these machines lack: only what the game's code calls.
namespace UnityEngine.EventSystems
{
  public class BaseEventData
  {
  }

  public class PointerEventData : BaseEventData
  {
  }

  public enum EventTriggerType
  {
    PointerExit,
    PointerDown,
    PointerUp,
    PointerClick
  }

  public interface IPointerDownHandler
  {
    void OnPointerDown(PointerEventData eventData);
  }

  public interface IPointerUpHandler
  {
    void OnPointerUp(PointerEventData eventData);
  }

  public interface IPointerClickHandler
  {
    void OnPointerClick(PointerEventData eventData);
  }

  public interface IPointerExitHandler
  {
    void OnPointerExit(PointerEventData eventData);
  }
}

/*
 * Builds the map screen and wires its controls. It picks a day or night sky from the local hour,
 * sends six buttons to scene changes and a purchase button to the purchase view, keeps horizontal
 * scrolling inside bounds that depend on aspect ratio, and toggles a lamp whose state is saved.
 * The reset button must be held down: pressing starts zoom-in and fill coroutines, and releasing
 * or leaving starts zoom-out and unfill. These coroutines take turns through the shared flags
 * isBtnResetAnimPlaying and isBtnResetFillAnimPlaying. A full fill clears the archive through the
 * controller and plays a white flash over the mask.
 */
#region

using System.Collections;
using System.Collections.Generic;
using BasicScript.Component;
using Game.Core;
using Game.Main.Controller;
using Game.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

namespace Game.Main.View
{
  public class MapBackView : BaseView
  {
    private readonly List<ButtonObject> btns = new List<ButtonObject>();
    private SceneController clr;
    private Transform scrollArea;
    private Image mask;
    private Image sky;
    private ScrollRect scrollRect;
    private float leftBorder;
    private float rightBorder;
    private GameObject btnReset;
    private Transform btnResetIcon;
    private Image btnResetBG;
    /// <summary>
    /// Scale range for the reset button. Zoom-in stops at the max and zoom-out stops at the min.
    /// </summary>
    private float btnResetMinScale = 1f;
    private float btnResetMaxScale = 1.25f;
    /// <summary>
    /// Set on pointer down and cleared on the first pointer up or exit, so ExitBtnReset runs once
    /// per press. It is also cleared when the fill completes, so a later release does not run
    /// ExitBtnReset again.
    /// </summary>
    private bool isInBtnResetArea = false;
    private bool isBtnResetAnimPlaying = false;
    /// <summary>
    /// True while either the fill or the unfill coroutine owns the fill loop. Pointer down is
    /// ignored while it is set.
    /// </summary>
    private bool isBtnResetFillAnimPlaying = false;
    private float rotateTime = 0f;
    private bool isSun;
    private GameObject light;
    private AudioPlayer resetAudioPlayer;

    /// <summary>
    /// The controller kept here handles scene changes, opening the purchase view and clearing the
    /// archive.
    /// </summary>
    public MapBackView(SceneController clr) : base("prefabs/ui/mapview",
      Singleton<UIManager>.Instance.uiLayer) {
      viewName = "MapView";
      this.clr = clr;
    }

    protected override void OnLoaded() {
      sky = GetChild("Sky").GetComponent<Image>();
      mask = GetChild("Mask").GetComponent<Image>();
      scrollArea = GetChild("ScrollArea");
      scrollRect = scrollArea.GetComponent<ScrollRect>();
      scrollRect.onValueChanged.AddListener(OnScrollRectValueChange);
      light = GetChild("ScrollArea/BtnLight/Light").gameObject;
      // Restores the lamp on or off from the saved state.
      light.SetActive(SaveManager.Instance.IsMapViewLampOpen);
      UIEventSystem.Get(GetChild("ScrollArea/BtnLight").gameObject)
        .AddEventListener(EventTriggerType.PointerClick, OnBtnLightClick);
      int hour = System.DateTime.Now.Hour;
      // Hours 6 through 17 show the sun. For example, 17:59 gives day and 18:00 gives night.
      SetSunVisible(6 <= hour && hour < 18);
      AddButtonScript(GetChild("BtnA").gameObject);
      AddButtonScript(GetChild("BtnB").gameObject);
      AddButtonScript(GetChild("BtnC").gameObject);
      AddButtonScript(GetChild("BtnD").gameObject);
      AddButtonScript(GetChild("BtnE").gameObject);
      AddButtonScript(GetChild("BtnF").gameObject);
      btnReset = GetChild("BtnReset").gameObject;
      btnResetIcon = GetChild("BtnReset/Icon");
      btnResetBG = GetChild("BtnReset/FillBG").GetComponent<Image>();
      UIEventSystem.Get(btnReset).AddEventListener(EventTriggerType.PointerDown, OnBtnResetDown);
      UIEventSystem.Get(btnReset).AddEventListener(EventTriggerType.PointerUp, OnBtnResetUp);
      UIEventSystem.Get(btnReset).AddEventListener(EventTriggerType.PointerExit, OnBtnResetExit);
      GameObject btnPurchaseObj = GetChild("BtnPurchase").gameObject;
      ButtonObject btnPurchaseScript = btnPurchaseObj.AddComponent<ButtonObject>();
      btnPurchaseScript.InitParams(1.25f, 1.25f, 1.00f, 1.00f);
      // The purchase button zooms in with a sound on press and zooms out on release or exit. Only
      // a click opens the purchase view.
      UIEventSystem.Get(btnPurchaseObj).AddEventListener(EventTriggerType.PointerDown, evt =>
      {
        AudioManager.Instance.PlaySound("sound_btn_1");
        btnPurchaseScript.ZoomIn();
      });
      UIEventSystem.Get(btnPurchaseObj).AddEventListener(EventTriggerType.PointerExit, evt =>
      {
        btnPurchaseScript.ZoomOut();
      });
      UIEventSystem.Get(btnPurchaseObj).AddEventListener(EventTriggerType.PointerUp, evt =>
      {
        btnPurchaseScript.ZoomOut();
      });
      UIEventSystem.Get(btnPurchaseObj).AddEventListener(EventTriggerType.PointerClick, evt =>
      {
        clr.OCPurchaseView(true, true);
      });

      // The scroll bounds widen with aspect ratio. At 16:9 (about 1.78), leftBorder is about -0.089
      // and rightBorder about 1.089, so the map may overscroll slightly past each edge.
      float aspectRatio = (float)Screen.width / Screen.height;
      leftBorder = -0.05f * aspectRatio;
      rightBorder = 1 + 0.05f * aspectRatio;

      AudioManager.Instance.PlayMusic("music_main_scene");
    }

    /// <summary>
    /// The saved value is read back from the light after toggling, so the save always matches what
    /// is shown.
    /// </summary>
    private void OnBtnLightClick(BaseEventData evt) {
      light.SetActive(!light.activeSelf);
      AudioManager.Instance.PlaySound("sound_lamp_open_close");
      SaveManager.Instance.IsMapViewLampOpen = light.activeSelf;
    }

    /// <summary>
    /// Adds a MapViewSunMoon component to the visible body on each call. In the code shown it is
    /// called once, from OnLoaded. Day and night each set their own sky color.
    /// </summary>
    private void SetSunVisible(bool val) {
      isSun = val;
      if (val) {
        sky.color = new Color32(125, 174, 244, 255);
        GameObject sun = scrollArea.Find("Sun").gameObject;
        sun.AddComponent<MapViewSunMoon>();
        sun.SetActive(true);
        scrollArea.Find("Moon").gameObject.SetActive(false);
      }
      else {
        sky.color = new Color32(34, 37, 91, 255);
        GameObject moon = scrollArea.Find("Moon").gameObject;
        moon.AddComponent<MapViewSunMoon>();
        moon.SetActive(true);
        scrollArea.Find("Sun").gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Keeps the horizontal position within leftBorder..rightBorder. Writing the position back may
    /// raise this event again, which then stays inside the bounds and changes nothing.
    /// </summary>
    public void OnScrollRectValueChange(Vector2 val) {
      if (val.x < leftBorder) {
        scrollRect.horizontalNormalizedPosition = leftBorder;
      }
      else if (val.x > rightBorder) {
        scrollRect.horizontalNormalizedPosition = rightBorder;
      }
    }

    /// <summary>
    /// 给每个场景按钮添加事件
    /// </summary>
    /// <param name="btnObj"></param>
    private void AddButtonScript(GameObject btnObj) {
      // The handler checks the captured object's name when clicked. A button whose name matches
      // none of these plays the sound but changes no scene.
      UIEventSystem.Get(btnObj).AddEventListener(EventTriggerType.PointerClick, evt =>
      {
        AudioManager.Instance.PlaySound("sound_btn_1");
        if (btnObj.transform.name.Equals("BtnA")) {
          clr.ChangeScene(SceneType.SCENE_1);
        }
        else if (btnObj.transform.name.Equals("BtnB")) {
          clr.ChangeScene(SceneType.SCENE_2);
        }
        else if (btnObj.transform.name.Equals("BtnC")) {
          clr.ChangeScene(SceneType.SCENE_3);
        }
        else if (btnObj.transform.name.Equals("BtnD")) {
          clr.ChangeScene(SceneType.SCENE_4);
        }
        else if (btnObj.transform.name.Equals("BtnE")) {
          clr.ChangeScene(SceneType.SCENE_5);
        }
        else if (btnObj.transform.name.Equals("BtnF")) {
          clr.ChangeScene(SceneType.SCENE_6);
        }
      });
    }

    private void OnBtnResetClick(BaseEventData evt) {
      clr.ClearArchive();
    }

    private void OnBtnResetDown(BaseEventData evt) {
      // The flag is also set during unfill and through the whole success sequence, so presses are
      // ignored until the button has fully drained.
      if (isBtnResetFillAnimPlaying) return;
      isInBtnResetArea = true;
      if (resetAudioPlayer == null) {
        // Created once on the first press and reused by later presses and release sounds.
        resetAudioPlayer = AudioManager.Instance.CreateAudioPlayer(transform, false);
      }
      AudioManager.Instance.PlayAudio("sound_btn_reset", false, resetAudioPlayer);
      Client.Instance.StartCoroutine(PlayBtnResetZoomInAnim());
      Client.Instance.StartCoroutine(PlayFillResetBtnAnim());
    }

    private void OnBtnResetUp(BaseEventData evt) {
      if (isInBtnResetArea) {
        isInBtnResetArea = false;
        ExitBtnReset();
      }
    }

    private void OnBtnResetExit(BaseEventData evt) {
      if (isInBtnResetArea) {
        isInBtnResetArea = false;
        ExitBtnReset();
      }
    }

    /// <summary>
    /// Stops the hold sound and plays the release sound on the same player. It then starts the
    /// reverse scale and fill animations.
    /// </summary>
    private void ExitBtnReset() {
      AudioManager.Instance.StopAudio(resetAudioPlayer);
      AudioManager.Instance.PlayAudio("sound_btn_reset_2", false, resetAudioPlayer);
      Client.Instance.StartCoroutine(PlayBtnResetZoomOutAnim());
      Client.Instance.StartCoroutine(PlayUnfillResetBtnAnim());
    }

    /// <summary>
    /// Raises the fill by deltaTime per second, so an empty bar fills in about one second while the
    /// icon turns 360 degrees per second. The loop ends early when PlayUnfillResetBtnAnim clears
    /// the flag on release.
    /// </summary>
    private IEnumerator PlayFillResetBtnAnim() {
      isBtnResetFillAnimPlaying = true;
      yield return new WaitForEndOfFrame();
      float curFill = btnResetBG.fillAmount;
      float curRotation = btnResetIcon.localRotation.eulerAngles.z;
      while (transform != null && isBtnResetFillAnimPlaying) {
        btnResetBG.fillAmount = curFill;
        curFill += Time.deltaTime;
        curRotation += Time.deltaTime * 360f;
        if (curFill >= 1f) {
          btnResetBG.fillAmount = 1f;
          btnResetIcon.eulerAngles = new Vector3(0f, 0f, 0f);
          clr.ClearArchive();
          // Cleared here so a pointer up after completion does not start a second exit sequence.
          isInBtnResetArea = false;
          Client.Instance.StartCoroutine(PlayResetSuccessAnim());

          bool isZoomIn = true;
          float curScale = btnReset.transform.localScale.x;
          // Bumps the scale by 20% at 2 units per second. For example, from the held scale of 1.25
          // it reaches 1.5 in about 0.125 s.
          float targetScale = curScale * 1.2f;
          while (isZoomIn) {
            curScale += Time.deltaTime * 2f;
            if (curScale >= targetScale) {
              SetGameObjectScale(btnReset, targetScale);
              isZoomIn = false;
            }
            else {
              SetGameObjectScale(btnReset, curScale);
            }
            yield return new WaitForEndOfFrame();
          }
          // Starts the unfill. Its final step sets the flag to false, which releases the wait
          // below.
          ExitBtnReset();

          yield return new WaitForSeconds(0.1f);
          while (isBtnResetFillAnimPlaying) {
            yield return new WaitForEndOfFrame();
          }
          rotateTime = 0f;
          // Spins the icon clockwise twice over two seconds, then resets it to zero.
          while (rotateTime < 2f) {
            btnResetIcon.eulerAngles = new Vector3(0f, 0f, -rotateTime * 360f);
            rotateTime += Time.deltaTime;
            if (rotateTime >= 2f) {
              btnResetIcon.eulerAngles = new Vector3(0f, 0f, 0f);
            }
            yield return new WaitForEndOfFrame();
          }
          // The flash coroutine also hides the mask after about 2.2 s, so either path leaves it
          // hidden.
          mask.gameObject.SetActive(false);
          yield break;
        }
        btnResetBG.fillAmount = curFill;
        btnResetIcon.eulerAngles = new Vector3(0f, 0f, curRotation);
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// Runs three stages: fade to opaque white over 1 s, hold for 0.2 s, then fade out over 1 s.
    /// Alpha follows the timer directly, so a frame at timer 0.4 in stage 2 gives alpha 0.6.
    /// </summary>
    private IEnumerator PlayResetSuccessAnim() {
      float timer = 0f;
      bool isPlaying = true;
      mask.color = new Color(1f, 1f, 1f, 0f);
      mask.gameObject.SetActive(true);
      int stage = 0;
      while (isPlaying) {
        if (stage == 0) {
          timer += Time.deltaTime;
          if (timer >= 1f) {
            stage = 1;
            timer = 0;
            mask.color = new Color(1f, 1f, 1f, 1f);
          }
          else {
            mask.color = new Color(1f, 1f, 1f, timer);
          }
        }
        else if (stage == 1) {
          timer += Time.deltaTime;
          if (timer >= 0.2f) {
            timer = 0f;
            stage = 2;
          }
        }
        else {
          timer += Time.deltaTime;
          if (timer >= 1f) {
            mask.color = new Color(1f, 1f, 1f, 0f);
            stage = 0;
            isPlaying = false;
            mask.gameObject.SetActive(false);
          }
          else {
            mask.color = new Color(1f, 1f, 1f, 1f - timer);
          }
        }
        yield return new WaitForEndOfFrame();
      }
    }

    private IEnumerator PlayUnfillResetBtnAnim() {
      // Clearing the flag and waiting a frame lets a running fill loop see false and exit. Setting
      // it true again then lets this loop run.
      isBtnResetFillAnimPlaying = false;
      yield return new WaitForEndOfFrame();
      isBtnResetFillAnimPlaying = true;
      float curFill = btnResetBG.fillAmount;
      float curRotation = btnResetIcon.localRotation.eulerAngles.z;
      while (transform != null && isBtnResetFillAnimPlaying) {
        btnResetBG.fillAmount = curFill;
        // Drains at twice the fill rate and spins backward at 720 degrees per second. For example,
        // a bar at 0.6 empties in about 0.3 s.
        curFill -= Time.deltaTime * 2f;
        curRotation -= Time.deltaTime * 720f;
        if (curFill <= 0f) {
          btnResetBG.fillAmount = 0f;
          btnResetIcon.eulerAngles = new Vector3(0f, 0f, 0f);
          // Reaching zero frees the flag, which allows new presses and ends the wait in the fill
          // coroutine.
          isBtnResetFillAnimPlaying = false;
        }
        else {
          btnResetBG.fillAmount = curFill;
          btnResetIcon.eulerAngles = new Vector3(0f, 0f, curRotation);
        }
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// Uses the same clear, wait a frame, then set handoff so a zoom-out that checks the flag in
    /// that window stops. It grows at 1 unit per second, so going from 1 to 1.25 takes about 0.25
    /// s.
    /// </summary>
    private IEnumerator PlayBtnResetZoomInAnim() {
      isBtnResetAnimPlaying = false;
      yield return new WaitForEndOfFrame();
      isBtnResetAnimPlaying = true;
      float curScale = btnReset.transform.localScale.x;
      while (transform != null) {
        if (!isBtnResetAnimPlaying) yield break;
        curScale += Time.deltaTime;
        if (curScale >= btnResetMaxScale) {
          SetGameObjectScale(btnReset, btnResetMaxScale);
          isBtnResetAnimPlaying = false;
          yield break;
        }
        SetGameObjectScale(btnReset, curScale);
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// Mirrors zoom-in. It stops the hold sound only when the scale reaches the minimum, so a
    /// zoom-out that is interrupted leaves the sound playing.
    /// </summary>
    private IEnumerator PlayBtnResetZoomOutAnim() {
      isBtnResetAnimPlaying = false;
      yield return new WaitForEndOfFrame();
      isBtnResetAnimPlaying = true;
      float curScale = btnReset.transform.localScale.x;
      while (transform != null) {
        if (!isBtnResetAnimPlaying) yield break;
        curScale -= Time.deltaTime;
        if (curScale <= btnResetMinScale) {
          SetGameObjectScale(btnReset, btnResetMinScale);
          isBtnResetAnimPlaying = false;
          AudioManager.Instance.StopAudio(resetAudioPlayer);
          yield break;
        }
        SetGameObjectScale(btnReset, curScale);
        yield return new WaitForEndOfFrame();
      }
    }

    /// <summary>
    /// Sets the same value on all three axes.
    /// </summary>
    private void SetGameObjectScale(GameObject go, float val) {
      go.transform.localScale = new Vector3(val, val, val);
    }
  }
}

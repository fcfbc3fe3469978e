// Stand-in for NGUI 2.x's controls: UIButtonMessage (a click sends functionName to its target; the game's own additions
// globalButtonDeactivate and DisableButtonsForSeconds stop every button for a while), UIButton (isEnabled turns its
// collider and its look on and off) and UISlider (a value from 0 to 1 that sizes its foreground).
using System.Collections;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public static bool globalButtonDeactivate;

    // Real time, so the wait also ends while the game is paused.
    public static IEnumerator DisableButtonsForSeconds(float seconds)
    {
        globalButtonDeactivate = true;
        for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;) yield return null;
        globalButtonDeactivate = false;
    }

    void OnClick()
    {
        if (!enabled || globalButtonDeactivate || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color disabledColor = Color.grey;
    Color? normalColor;

    public bool isEnabled
    {
        get { return collider != null && collider.enabled; }
        set
        {
            if (collider != null) collider.enabled = value;
            GameObject look = tweenTarget != null ? tweenTarget : gameObject;
            UIWidget widget = look.GetComponentInChildren<UIWidget>();
            if (widget == null) return;
            if (normalColor == null) normalColor = widget.color;
            TweenColor.Begin(look, 0.15f, value ? normalColor.Value : disabledColor);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public Transform foreground;
    [SerializeField] float rawValue = 1f;
    [SerializeField] Vector3 fullScale;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            rawValue = Mathf.Clamp01(value);
            if (foreground == null) return;
            if (fullScale == Vector3.zero) fullScale = foreground.localScale;
            foreground.localScale = new Vector3(fullScale.x * rawValue, fullScale.y, fullScale.z);
        }
    }
}

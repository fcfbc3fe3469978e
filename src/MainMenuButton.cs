/*
 * Animates a menu button between a selected and a resting look using NGUI tweens. Awake records
 * the resting scale and background colour. Select tweens to the pressed scale, puts the main
 * colour on the background and turns the icon white. Deselect tweens each of these back, with the
 * main colour going to the icon.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour
{
    public UISprite background;
    public Color buttonMainColor;
    private Color defaultColor;
    public UISprite icon;
    private Vector3 mScale;
    public float duration = 0.2f;
    /// <summary>
    /// Select multiplies this component by component with the resting scale. For example, a resting
    /// scale of (2,2,1) and pressed of (1.1,1.1,1) gives (2.2,2.2,1). The default of one leaves the
    /// size unchanged.
    /// </summary>
    public Vector3 pressed = Vector3.one;

    private void Awake()
    {
        this.mScale = base.transform.localScale;
        this.defaultColor = this.background.color;
    }

    public void Deselect()
    {
        Debug.Log("Deselect " + base.name);
        TweenScale.Begin(base.gameObject, this.duration, this.mScale);
        TweenColor.Begin(this.background.gameObject, this.duration, this.defaultColor);
        TweenColor.Begin(this.icon.gameObject, this.duration, this.buttonMainColor);
    }

    public void HoverHandler(GameObject gO, bool isOver)
    {
    }

    public void OnDisable()
    {
    }

    public void OnEnable()
    {
    }

    public void OnFocus(GameObject gO, bool isPressed)
    {
        Debug.Log("gO: " + gO.name + " inState: " + isPressed);
    }

    public void Select()
    {
        TweenScale.Begin(base.gameObject, this.duration, Vector3.Scale(this.mScale, this.pressed));
        TweenColor.Begin(this.background.gameObject, this.duration, this.buttonMainColor);
        TweenColor.Begin(this.icon.gameObject, this.duration, Color.white);
    }
}

// Stand-in for NGUI 2.x's widgets: UIWidget (a colour), UILabel (a text), UISprite and its sliced and filled kinds (a
// sprite name, a fill amount), UISpriteAnimation (steps a sprite through its frames) and UIFont. Nothing is drawn; the
// player's `screen` command prints what they show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }

    // NGUI rebuilds the widget's geometry; there is none here.
    public void MarkAsChanged() { }
}

public class UILabel : UIWidget { public string text = ""; }

public class UISprite : UIWidget { public string spriteName = ""; }

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIFont : MonoBehaviour { }

// Shows the sprite names of `frames` one after another on the UISprite beside it, framesPerSecond a second.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string[] frames = new string[0];
    public bool loop = true;
    protected int frameIndex;
    float elapsed;

    protected virtual void Update()
    {
        if (framesPerSecond <= 0 || frames.Length == 0) return;
        for (elapsed += Time.deltaTime; elapsed >= 1f / framesPerSecond; elapsed -= 1f / framesPerSecond)
        {
            if (frameIndex + 1 < frames.Length) frameIndex++;
            else if (loop) frameIndex = 0;
            else { enabled = false; break; }
        }
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = frames[frameIndex];
    }
}

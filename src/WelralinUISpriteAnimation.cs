using UnityEngine;

public class WelralinUISpriteAnimation : UISpriteAnimation
{
    public void MakePixelPerfect()
    {
        GetComponent<UISprite>().MakePixelPerfect();
    }

    // Shows the frame and holds it; setting framesPerSecond again plays on from there.
    public void GotoAndStop(int frame, bool pixelPerfect)
    {
        framesPerSecond = 0;
        if (frames.Length == 0)
        {
            return;
        }
        frameIndex = Mathf.Clamp(frame, 0, frames.Length - 1);
        UISprite sprite = GetComponent<UISprite>();
        sprite.spriteName = frames[frameIndex];
        if (pixelPerfect)
        {
            sprite.MakePixelPerfect();
        }
    }
}

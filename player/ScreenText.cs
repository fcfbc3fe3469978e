// The player's `screen` command: the text form of what the screen shows — the active objects that each camera sees,
// with what each shows (where a rendered object is on screen and its material, a label's text, a slider's value, the
// clip it plays), what OnGUI drew, and what the audio sources play.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class ScreenText
{
    public static Camera CameraFor(GameObject go)
    {
        return Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
    }

    public static string Describe()
    {
        var sb = new StringBuilder();
        sb.AppendFormat("[screen] {0} at {1:0.00}s\n", Application.loadedLevelName, Time.time);
        foreach (Camera cam in Camera.allCameras)
        {
            var lines = new List<string>();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            {
                if (go.GetComponent<Camera>() != null || !cam.Sees(go)) continue;
                string shown = Shows(go, cam);
                if (shown != null) lines.Add("  " + go.name + shown);
            }
            sb.AppendFormat(" camera {0}: {1} object(s)\n", cam.name, lines.Count);
            foreach (string l in lines) sb.Append(l).Append('\n');
        }
        foreach (Light light in Object.FindObjectsOfType<Light>())
            sb.AppendFormat(" light {0}: ambient {1}, intensity {2:0.00}\n", light.name, RenderSettings.ambientLight.ToString("F2"), light.intensity);
        foreach (string g in EngineHost.GuiLines) sb.Append(' ').Append(g).Append('\n');
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            if (source.isPlaying && source.clip != null) sb.Append(" audio ").Append(source.clip.name).Append(source.mute ? " (muted)\n" : "\n");
        return sb.ToString().TrimEnd('\n');
    }

    // What an object shows on screen, or null when it shows nothing.
    static string Shows(GameObject go, Camera cam)
    {
        // An object of no size with clips of its own shows only while one plays: such a clip (the countdown's numbers)
        // is taken to scale it up from nothing and back, as the game's clips do.
        Animation anim = go.GetComponent<Animation>();
        if (anim != null && go.transform.localScale == Vector3.zero && !anim.isPlaying) return null;
        var parts = new List<string>();
        Renderer r = go.GetComponent<Renderer>();
        if (r != null && r.enabled)
        {
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            parts.Add(string.Format(" at {0:0},{1:0}", p.x, p.y) + (r.sharedMaterial != null ? " (" + r.sharedMaterial.name + ")" : ""));
        }
        foreach (UIWidget w in go.GetComponents<UIWidget>())
            if (w.enabled) parts.Add(w is UILabel l ? " \"" + l.text + "\"" : w is UISprite s && s.spriteName.Length > 0 ? " [" + s.spriteName + "]" : "");
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null) parts.Add(" " + slider.sliderValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        if (anim != null && anim.isPlaying && parts.Count > 0)
            foreach (AnimationState state in anim) if (state.enabled) parts.Add(" <" + state.name + ">");
        return parts.Count == 0 ? null : string.Join("", parts);
    }
}

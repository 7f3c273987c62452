// Stand-in for the NGUI interface kit (not NGUI): the widgets, tweens and helpers the game's
// scripts call, doing their plain work without drawing anything.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int depth;
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public Overflow overflowMethod;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UISlider : UIProgressBar
{
}

public class UIPanel : UIRect
{
    public Vector2 clipOffset;
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    /// <summary>Lays the active children out one under another.</summary>
    public void Reposition()
    {
        // Stacks children in a single column at x 0, cellHeight apart; NGUI's grid also uses
        // arrangement, cell width, per-line limits and sorting, none of which exist here.
        int i = 0;
        foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
            child.localPosition = new Vector3(0, -cellHeight * i++, 0);
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;
}

public class UICamera : Behaviour
{
    public static GameObject hoveredObject;
}

public class UIDragDropItem : MonoBehaviour
{
    public static bool disabled;
    public static bool itemActive;
}

/// <summary>Moves a value from `from` to `to` over `duration` seconds of frames, then stops.</summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// Lacks the Loop style that NGUI's tweener offers.
    /// </summary>
    public enum Style { Once, PingPong }

    public float duration = 1f;
    public Style style;
    private float factor;
    private float direction = 1f;

    protected static T begin<T>(T tween, float duration) where T : UITweener
    {
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.enabled = true;
        if (duration <= 0) tween.sample(1f);
        return tween;
    }

    protected abstract void sample(float f);

    public void ResetToBeginning()
    {
        factor = 0;
        direction = 1f;
        sample(0);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        // Advances linearly; NGUI's tweener also applies a delay and an animation curve and fires
        // finish callbacks, none of which happen here.
        factor = Math.Clamp(factor + direction * Time.deltaTime / Math.Max(duration, 0.0001f), 0f, 1f);
        sample(factor);
        if (style == Style.PingPong && (factor >= 1f || factor <= 0f)) direction = -direction;
        else if (factor >= 1f) enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        UIRect rect = go.GetComponent<UIRect>();
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = rect == null ? 1f : rect.alpha;
        tween.to = alpha;
        return begin(tween, duration);
    }

    protected override void sample(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from + (to - from) * f;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to = Vector3.one;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        return begin(tween, duration);
    }

    protected override void sample(float f)
    {
        transform.localScale = from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return begin(tween, duration);
    }

    protected override void sample(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab as a child of the parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // NGUI's version also resets the local rotation and gives the child its parent's layer,
        // which this stub does not.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = Vector3.one;
        return go;
    }
}

/// <summary>The English column of Resources/Localization.csv (KEY,English).</summary>
public static class Localization
{
    private static Dictionary<string, string> english;

    public static string Get(string key)
    {
        if (english == null)
        {
            TextAsset csv = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
            english = new Dictionary<string, string>();
            foreach (string line in csv == null ? new string[0] : csv.text.Split('\n').Skip(1))
            {
                int comma = line.IndexOf(',');
                if (comma > 0) english[line.Substring(0, comma)] = line.Substring(comma + 1).TrimEnd('\r').Trim('"');
            }
        }
        return english.TryGetValue(key, out string text) ? text : key;
    }
}

// Replacement for NGUI (a paid Unity UI package): the called members, keeping the widgets' state without drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour {
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha {
        get => color.a;
        set => color.a = value;
    }

    public void SetDimensions(int w, int h) {
        width = w;
        height = h;
    }

    /// <summary>
    /// Does nothing here; NGUI's MarkAsChanged flags the widget so that its panel rebuilds the
    /// geometry.
    /// </summary>
    public void MarkAsChanged() { }
}

public class UILabel : UIWidget {
    public string text = string.Empty;
}

public class UIBasicSprite : UIWidget {
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite {
    public string spriteName;
}

public class UITexture : UIBasicSprite {
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour {
    /// <summary>
    /// A plain field here, unlike NGUI's value, which clamps to 0–1 and notifies listeners.
    /// </summary>
    public float value;
}

public class UIPanel : MonoBehaviour {
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    public Vector4 finalClipRegion => new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
    public GameObject cachedGameObject => gameObject;
    public Transform cachedTransform => transform;

    // moves the panel, the clip region staying where it was on screen
    internal void Move(Vector3 delta) {
        transform.localPosition = transform.localPosition + delta;
        clipOffset = new Vector2(clipOffset.x - delta.x, clipOffset.y - delta.y);
    }
}

public class UIScrollView : MonoBehaviour {
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public Movement movement = Movement.Horizontal;

    // a finger's swipe
    void OnDrag(Vector2 delta) {
        // Moves the panel by the raw delta, with none of the momentum or restriction to the
        // content's bounds that NGUI's scroll view applies.
        Vector3 move = new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f);
        GetComponent<UIPanel>().Move(move);
    }

    // the finger lifted: the child nearest the centre is centred
    void OnPress(bool pressed) {
        if (pressed) return;
        foreach (UICenterOnChild center in Host.Active<UICenterOnChild>()) {
            if (center.Panel == GetComponent<UIPanel>()) center.Recenter();
        }
    }
}

public class UICenterOnChild : MonoBehaviour {
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;

    internal UIPanel Panel {
        get {
            for (Transform t = transform; t != null; t = t.parent) {
                if (t.GetComponent<UIPanel>() != null) return t.GetComponent<UIPanel>();
            }
            return null;
        }
    }

    public void Recenter() {
        UIPanel panel = Panel;
        Vector4 clip = panel.finalClipRegion;
        Vector3 centre = panel.transform.position + new Vector3(clip.x, clip.y, 0f);
        Transform nearest = null;
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            if (nearest == null || Vector3.Distance(child.position, centre) < Vector3.Distance(nearest.position, centre)) nearest = child;
        }
        if (nearest == null) return;
        SpringPanel.Begin(panel.gameObject, panel.transform.localPosition + (centre - nearest.position), 8f);
        onCenter?.Invoke(nearest.gameObject);
    }
}

public class SpringPanel : MonoBehaviour {
    public delegate void OnFinished();
    public OnFinished onFinished;
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update() {
        UIPanel panel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime));
        if (Vector3.Distance(after, target) < 0.5f) after = target;
        panel.Move(after - before);
        if (Vector3.Distance(after, target) == 0f) {
            enabled = false;
            onFinished?.Invoke();
        }
    }
}

/*
 * Scrolls an NGUI scroll view's panel so that a given content offset sits at the start of the
 * view. Init must run before SetFocus, and each focus springs the panel and reports completion to
 * UIShop.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CScrollFocus {
    public UIScrollView m_ScrollView;

    UIPanel m_Panel;
    float m_InitBound;
    bool m_bHorizontal;

    public void Init() {
        m_Panel = m_ScrollView.GetComponent<UIPanel>();
        Vector4 _Bound = m_Panel.baseClipRegion;
        Vector2 _Size = new Vector2(_Bound.z, _Bound.w);

        if (m_ScrollView.movement == UIScrollView.Movement.Horizontal) {
            m_bHorizontal = true;
            m_InitBound = -_Size.x * 0.5f;
        }
        else {
            m_bHorizontal = false;
            m_InitBound = _Size.y * 0.5f;
        }
    }

    public void SetFocus(float position) {
        Vector3 _MoveOffset = new Vector3();

        Vector4 _Clip = m_Panel.finalClipRegion;

        if (m_bHorizontal) {
            // For example, with a width of 400 the start edge is -200 and position 300 gives 100.
            // The clamp keeps the result at least 0, which keeps half the view inside the content,
            // and the panel then springs by clip.x minus 100.
            float _Bound = m_InitBound + (position);
            float ContentPanelMax = m_InitBound +(_Clip.z * 0.5f);

            _Bound = Mathf.Max(_Bound, ContentPanelMax);

            _MoveOffset.x = _Bound - _Clip.x;
        }
        else {
            float _Bound = m_InitBound - position;
            float ContentPanelMax = m_InitBound - (_Clip.w * 0.5f);

            _Bound = Mathf.Min(_Bound, ContentPanelMax);

            _MoveOffset.y = _Bound - _Clip.y;
        }

        SpringPanel.Begin(this.m_Panel.cachedGameObject, m_Panel.cachedTransform.localPosition - _MoveOffset, 8f).onFinished = SingletonMonoBehaviour<UIShop>.Instance.OnSpringFinish;
    }
}

/*
 * Each frame, a fresh press damages the first current wolf within _touchRadius of the press in
 * world space, using the pig's attack, but only while touch is on and the delay has passed.
 */
using UnityEngine;

// a tap hurts the wolf under it; taps count once a _touchDelay, longer under the ice skill
public class TouchManager : SingletonMonoBehaviour<TouchManager> {
    public float _bossIceSkillSpeed = 1f;
    public float _touchDelay = 0.2f;
    public float _touchRadius = 1f;

    private bool _canTouch;
    private float _nextTouchTime;

    public void SetCanTouch(bool value) {
        _canTouch = value;
    }

    private void Update() {
        if (!_canTouch || !Input.GetMouseButtonDown(0) || Time.time < _nextTouchTime)
            return;
        // The delay grows as the ice speed drops: 0.2 at speed 0.5 waits 0.4 seconds.
        _nextTouchTime = Time.time + _touchDelay / _bossIceSkillSpeed;
        StageManager stage = SingletonMonoBehaviour<StageManager>.Instance;
        Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        foreach (CWolf wolf in stage._currentWolf.Values) {
            // Vector2.Distance drops z; a tap hits at most one wolf, the first one found in range.
            if (Vector2.Distance(wolf._transform.position, touch) <= _touchRadius) {
                wolf.Damage(stage._player._atk);
                return;
            }
        }
    }
}

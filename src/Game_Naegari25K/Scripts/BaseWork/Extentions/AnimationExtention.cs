/*
 * Plays an Animation clip on this GameObject in one of two ways. When _isUseTimeScale is false, it
 * advances and samples the clip each frame from real time, so the clip keeps moving whatever
 * Time.timeScale is; otherwise it just calls Animation.Play. Play, Play(clip) and Stop each stop
 * the coroutine held in _playProc first, so only one playback loop drives the clip at a time.
 */
using System.Collections;
using UnityEngine;

public class AnimationExtention : MonoBehaviour {
    public Animation _animation { get; private set; }

    private string _clipname;
    public bool _isUseTimeScale;
    public bool _playAutomaticaly;
    private IEnumerator _playProc;

    private float _speed = 1f;

    public bool _isPlaying { get; private set; }

    /// <summary>
    /// Without an Animation component this returns early; otherwise the default clip's name becomes
    /// the clip that Play() uses.
    /// </summary>
    private void Awake() {
        _animation = transform.GetComponent<Animation>();
        if (null == _animation)
            return;
        _clipname = _animation.clip.name;
        if (_playAutomaticaly) {
            _playProc = PlayAnimation();
            StartCoroutine(_playProc);
        }
    }

    public void Play() {
        if (null != _playProc)
            StopCoroutine(_playProc);
        // Speed is reset to 1 here, so SetSpeed must be called after Play to take effect.
        _speed = 1f;
        _playProc = PlayAnimation();
        StartCoroutine(_playProc);
    }

    public void SetSpeed(float speed) {
        _speed = speed;
    }

    public void Stop() {
        if(null != _playProc) {
            StopCoroutine(_playProc);
        }
        _isPlaying = false;
        _animation.Stop();
        _speed = 1f;
    }

    public void Play(string clip) {
        _clipname = clip;
        if (null != _playProc)
            StopCoroutine(_playProc);
        _speed = 1f;
        _playProc = PlayAnimation();
        StartCoroutine(_playProc);
    }

    private IEnumerator PlayAnimation() {
        if (!_isUseTimeScale) {
            AnimationState _currState = _animation[_clipname];
            _isPlaying = true;

            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;
            _animation.Play(_clipname);
            _timeAtLastFrame = Time.realtimeSinceStartup;


            while (_isPlaying) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                // Real elapsed time is scaled by _speed; e.g. a 0.02 s frame at speed 0.5 adds
                // 0.01 s, and normalizedTime is progress divided by clip length.
                deltaTime = (_timeAtCurrentFrame - _timeAtLastFrame) * _speed;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                _currState.normalizedTime = _progressTime / _currState.length;
                _animation.Sample();

                // Looping and ping-pong clips restart progress from 0; any other wrap mode ends
                // the loop once progress reaches the clip length.
                if (_progressTime >= _currState.length) {
                    if (_currState.wrapMode != WrapMode.PingPong && _currState.wrapMode != WrapMode.Loop) {
                        _isPlaying = false;
                    }
                    else {
                        _progressTime = 0.0f;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        else {
            _animation.Play(_clipname);
        }
        _speed = 1f;
        _playProc = null;
    }
}

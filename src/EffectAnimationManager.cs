/*
 * Plays a spawned effect made of child particle systems and Animation components, then destroys it
 * once its longest part has run. On Start a Stopwatch begins and CheckIsPlaying takes the largest
 * particle duration or default clip length. It hands that value to the Idle coroutine, which polls
 * the stopwatch, fires OnAnimationEnd and sets status 5 to destroy the object. Status 3 freezes
 * the stopwatch, so paused time does not count toward destruction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

public class EffectAnimationManager : MonoBehaviour
{
    // -------------------------------
    public int status;

    // delegate
    public delegate void DelegateOnAnimationEnd();

    /// <summary>
    /// Invoked once by Idle just before the object is destroyed; if it is left null, nothing is
    /// called.
    /// </summary>
    public DelegateOnAnimationEnd OnAnimationEnd;

    // sw
    public Stopwatch sw = new Stopwatch();

    // -------------------------------
    // Use this for initialization
    void Start()
    {
        SetStatus(1);
        sw.Start();

        CheckIsPlaying();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetStatus(int _status)
    {
        status = _status;

        switch (status)
        {
            case 1:
                break;

            case 2:
                Play();
                break;

            case 3:
                Pause();
                break;

            case 4:
                break;

            case 5:
                End();
                break;
        }
    }

    void Play()
    {
        ParticleSystem[] _ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var _p in _ps)
        {
            _p.Play();
        }

        Animation[] _as = gameObject.GetComponentsInChildren<Animation>();

        foreach (var _a in _as)
        {
            if (null == _a)
                continue;

            if (_a.GetClipCount() == 0)
                continue;

            if (null == _a.clip)
                continue;

            _a.Play();
        }

        // Stopwatch.Start resumes without resetting, so the time that ran before a pause still
        // counts.
        sw.Start();
    }

    void Pause()
    {
        ParticleSystem[] _ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var _p in _ps)
        {
            _p.Pause();
        }

        Animation[] _as = gameObject.GetComponentsInChildren<Animation>();

        foreach (var _a in _as)
        {
            if (null == _a)
                continue;

            if (_a.GetClipCount() == 0)
                continue;

            if (null == _a.clip)
                continue;

            _a.Stop();
        }

        sw.Stop();
    }

    void Stop()
    {
        ParticleSystem[] _ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var _p in _ps)
        {
            _p.Pause();
        }

        Animation[] _as = gameObject.GetComponentsInChildren<Animation>();

        foreach (var _a in _as)
        {
            if (null == _a)
                continue;

            if (_a.GetClipCount() == 0)
                continue;

            if (null == _a.clip)
                continue;

            _a.Stop();
        }

        sw.Stop();
        // Reset zeroes the elapsed time, so a later Play would count the whole duration again.
        sw.Reset();
    }

    void End()
    {
        sw.Stop();
        Destroy(gameObject);
    }

    void CheckIsPlaying()
    {
        // Example: a 1.5 s particle system and a 2.0 s default clip give 2.0. With no usable
        // children the value stays 0, and Idle ends as soon as any time has passed.
        float _duration = 0.0f;

        // particle system --------------
        ParticleSystem[] _ps = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var _p in _ps)
        {
            if (_duration < _p.duration)
            {
                _duration = _p.duration;
            }
        }

        Animation[] _as = gameObject.GetComponentsInChildren<Animation>();

        foreach (var _a in _as)
        {
            if (null == _a)
                continue;

            if (_a.GetClipCount() == 0)
                continue;

            if (null == _a.clip)
                continue;

            if (_duration < _a.clip.length)
            {
                _duration = _a.clip.length;
            }
        }

        // Wait for destroy ----------
        StartCoroutine(Idle(_duration));
    }

    IEnumerator Idle(float duration)
    {
        // Yields about one frame per check, and ends only once the elapsed time exceeds duration;
        // while the stopwatch is stopped, this loop holds.
        while (duration >= sw.Elapsed.TotalSeconds)
        {
            // idle
            yield return new WaitForSeconds(0.0f);
        }

        // The callback runs before SetStatus(5), while the object still exists.
        if (OnAnimationEnd != null)
        {
            OnAnimationEnd();
        }

        SetStatus(5);
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Character plays clips on the child Animation component, keeps one "forced" clip, and returns to
/// the last played animation after a clip ends.
/// </summary>
public class Character : MonoBehaviour
{

    public bool isMoving = false;

    private Speaker _speakerComponent;
    private Animation _animationComponent;

    public float colliderSize = 1.0f;

    private string _lastPlayedAnimation = "idle";

    private string _currentAnimation = string.Empty;
    public Vector3 moveDirection = Vector3.zero;
    private string _animationForced = string.Empty;

    public void Awake()
    {
        // Both lookups also search children, and either may return null. The animation methods
        // check for the missing component before using it.
        _animationComponent = GetComponentInChildren<Animation>();
        _speakerComponent = GetComponentInChildren<Speaker>();
    }

    public void playAnimation(string clipName)
    {
        playAnimation(clipName, false, true);
    }

    /// <summary>
    /// Plays an animation.
    /// </summary>
    /// <param name="clipName">Clip name.</param>
    /// <param name="forced">Whether the clip is forced.</param>
    /// <param name="doCrossfadeReset">Whether to fade back after the clip.</param>
    public void playAnimation(string clipName, bool forced, bool doCrossfadeReset)
    {
        playAnimation(clipName, forced, doCrossfadeReset, 0.2f);
    }

    /// <summary>
    /// A request is dropped if there is no Animation component or the clip name is unknown.
    /// </summary>
    public void playAnimation(string clipName, bool forced, bool doCrossfadeReset, float crossFade)
    {
        if (_animationComponent != null && _animationComponent.GetClip(clipName) != null)
        {
            // Asking again for the clip that is already playing does nothing, so a call made every
            // frame does not restart the crossfade.
            if (_currentAnimation != clipName || !_animationComponent.isPlaying)
            {
                if (forced)
                {
                    _animationForced = clipName;
                }
                // While the forced clip is playing, every other request is dropped until that clip
                // ends or resetForced clears it.
                if (_animationComponent.IsPlaying(_animationForced))
                {
                    return;
                }

                _animationComponent.CrossFade(clipName, crossFade);
                _currentAnimation = clipName;

                // Every accepted request starts its own coroutine. An older coroutine does nothing
                // at its end, because its clip is no longer _currentAnimation.
                StartCoroutine(checkForReset(clipName, doCrossfadeReset));
            }
        }
    }

    public void resetForced()
    {
        _animationForced = null;
    }

    public IEnumerator checkForReset(string clipName, bool crossfade)
    {                                                       // As long as is in crossfade mode also play out the crossfade.
        // Without crossfade, this waits until the clip stops. With crossfade, a looping clip waits
        // until it is stopped elsewhere. Any other clip exits 0.2 s before its end so the fade
        // back overlaps the tail: a clip 2.0 s long exits at time 1.8.
        while (_animationComponent.IsPlaying(clipName) && (!crossfade || (_animationComponent[clipName].wrapMode == WrapMode.Loop || _animationComponent[clipName].time + 0.2f < _animationComponent.GetClip(clipName).length)))
        {
            yield return null;
        }
        // This only acts if no newer clip has replaced this one.
        if (clipName == _currentAnimation && crossfade)
        {
            if (clipName == _animationForced)
                resetForced();
            // _lastPlayedAnimation is private and only ever set to "idle", so this always goes
            // back to idle.
            playAnimation(_lastPlayedAnimation);
        }
    }

    /// <summary>
    /// Determines whether this instance is playing animation the specified clipName.
    /// </summary>
    /// <returns><c>true</c> if this instance is playing animation the specified clipName; otherwise, <c>false</c>.</returns>
    /// <param name="clipName">Clip name.</param>
    public bool isPlayingAnimation(string clipName)
    {
        if (_animationComponent != null && _animationComponent.GetClip(clipName) != null && _animationComponent.IsPlaying(clipName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the animation speed.
    /// </summary>
    /// <param name="clipName">Clip name.</param>
    /// <param name="inSpeed">In animation speed.</param>
    public void setAnimationSpeed(string clipName, float inSpeed)
    {
        if (_animationComponent != null && _animationComponent.GetClip(clipName) != null)
        {
            _animationComponent[clipName].speed = inSpeed;
        }
    }

    /// <summary>
    /// Gets the last played animation.
    /// </summary>
    /// <returns>The last played animation.</returns>
    public string getLastPlayedAnimation()
    {
        return _lastPlayedAnimation;
    }

    /// <summary>
    /// Returns an empty string when nothing is playing, even though _currentAnimation still holds
    /// the old name.
    /// </summary>
    public string getPlayingAnimation()
    {
        if (_animationComponent != null && _animationComponent.isPlaying)
        {
            return _currentAnimation;
        }
        return string.Empty;
    }

    /// <summary>
    /// Gets the speak component.
    /// </summary>
    /// <returns>The speak component.</returns>
    public Speaker getSpeakerComponent()
    {
        return _speakerComponent;
    }

    /// <summary>
    /// Determines whether this instance is blocked the specified start end radius ignoreLayer.
    /// </summary>
    /// <returns><c>true</c> if this instance is blocked the specified start end radius ignoreLayer; otherwise, <c>false</c>.</returns>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    /// <param name="radius">Radius.</param>
    /// <param name="ignoreLayer">Ignore layer.</param>
    public bool isBlocked(Vector3 start, Vector3 end, float radius, LayerMask ignoreLayer)
    {
        // The mask chooses which layers are tested; only colliders on layers in the mask count.
        return Physics.CheckCapsule(start, end, radius, ignoreLayer);
    }

    /// <summary>
    /// Determines whether this instance is blocked the specified col.
    /// </summary>
    /// <returns><c>true</c> if this instance is blocked the specified col; otherwise, <c>false</c>.</returns>
    /// <param name="col">Col.</param>
    public bool isBlocked(Collider col)
    {
        // Size comes from the Walker's colliderSize, not this class's own field. Without a Walker
        // the result is always false.
        if (GetComponent<Walker>() != null)
        {
            // The sphere sits half a size above the pivot with a radius of half the size. A size
            // of 2 gives a center 1 unit up and a radius of 1, covering pivot to 2 units up.
            Collider[] overlap = Physics.OverlapSphere(transform.position + Vector3.up * (GetComponent<Walker>().colliderSize * 0.5f), (GetComponent<Walker>().colliderSize * 0.5f));
            foreach (Collider collider in overlap)
            {
                if (collider == col)
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }
}

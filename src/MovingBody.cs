using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A simple mover: it drifts on its velocity, slowed by drag, and once given a target it is pulled
/// there and destroyed on arrival.
/// </summary>
public class MovingBody : MonoBehaviour
{
    private const float DRAG = 2.0f;

    public UnityEvent OnDestroyEvent = new UnityEvent();

    private Vector2 _velocity;
    private Transform _target;
    private float _force;
    private Action _onReached;

    public Vector2 Velocity
    {
        get { return _velocity; }
        set { _velocity = value; }
    }

    public void SetTarget(Transform target, float force, Action onReached)
    {
        _target = target;
        _force = force;
        _onReached = onReached;
    }

    /// <summary>
    /// Unscaled time, so pickups still fly while the game is paused.
    /// </summary>
    private void Update()
    {
        float dt = Time.unscaledDeltaTime;
        Vector3 position = transform.position;

        if (_target != null)
        {
            Vector3 toTarget = _target.position - position;
            float distance = toTarget.magnitude;
            // Arrived when this frame's step would reach the target.
            if (distance <= _velocity.magnitude * dt || distance < 0.001f)
            {
                transform.position = _target.position;
                Action onReached = _onReached;
                _target = null;
                _onReached = null;
                if (onReached != null)
                {
                    onReached();
                }
                Destroy(gameObject);
                return;
            }
            _velocity += new Vector2(toTarget.x, toTarget.y) * (_force * dt / distance);
        }

        _velocity *= Mathf.Max(0.0f, 1.0f - DRAG * dt);
        transform.position = position + new Vector3(_velocity.x, _velocity.y, 0.0f) * dt;
    }

    private void OnDestroy()
    {
        OnDestroyEvent.Invoke();
    }
}

using System;
using UnityEngine;

/// <summary>
/// A sprite that scrolls sideways at its parallax speed, e.g. a cloud. It wraps around after
/// _span units and takes a random height in _startingHeight when respawned; SetOffsetY raises it
/// above that height.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class ParallaxRenderer : MonoBehaviour
{
    [Serializable]
    public class Range
    {
        public float _min;
        public float _max;
    }

    public Range _startingHeight = new Range();
    public float _speed = 0.5f;
    public float _span = 40.0f;

    private float _startX;
    private float _height;
    private float _offsetY;

    public SpriteRenderer SpriteRenderer { get; private set; }

    private void Awake()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();
        _startX = transform.position.x;
        _height = transform.position.y;
    }

    private void Update()
    {
        Vector3 position = transform.position;
        float x = position.x - _speed * Time.deltaTime;
        if (x < _startX - _span)
        {
            x += _span;
        }
        transform.position = new Vector3(x, _height + _offsetY, position.z);
    }

    public void SetOffsetY(float offset)
    {
        _offsetY = offset;
    }

    public void RespawnWithSprite(Sprite sprite)
    {
        SpriteRenderer.sprite = sprite;
        _height = UnityEngine.Random.Range(_startingHeight._min, _startingHeight._max);
    }
}

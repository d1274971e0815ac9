/*
 * Flip-book animation: Awake shows only the first transform in _sprites, then a coroutine started
 * in Start hides the current one and shows the next every _frameTime seconds, wrapping back to the
 * first.
 */
using UnityEngine;
using System.Collections;

public class AnimatedSprite : MonoBehaviour
{
	public Transform[] _sprites;
	
	private int _count;
	private int _index;
	private float _frameTime;
	
	public void SetSpeed(float fps)
	{
		_frameTime = 1f / fps;
	}
	
	public void Awake()
	{
		_count = _sprites.Length;
		for (int i = 0; i < _count; i++)
		{
			_sprites[i].gameObject.SetActive(i == 0);
		}
	}
	
	protected void Start()
	{
		StartCoroutine(AnimateCR());
	}
	
	private IEnumerator AnimateCR()
	{
		// The first sprite shows for a whole frame before the cycle moves on.
		yield return new WaitForSeconds(_frameTime);
		while (true)
		{
			_sprites[_index].gameObject.SetActive(false);
			_index++;
			// Modulo wraps the index: with 4 sprites, index 3 steps to 0.
			_index %= _count;
			_sprites[_index].gameObject.SetActive(true);
			
			yield return new WaitForSeconds(_frameTime);
		}
	}
}

/*
 * Base for menu contents, with an empty title id and no-op open and close hooks.
 */
using UnityEngine;

public abstract class ContentMenu : MonoBehaviour
{
	public virtual string GetTitleId() { return string.Empty; }

	public virtual void OnOpened() {}
	public virtual void OnClosed() {}
}

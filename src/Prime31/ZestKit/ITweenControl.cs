using System.Collections;


namespace Prime31.ZestKit
{
	/// <summary>
	/// TweenControl, TweenBase implements this interface
	/// </summary>
	public interface ITweenControl : ITweenable
	{
		/// <summary>
		/// for Coroutines...allows us to pause them until completion
		/// </summary>
		/// <returns>The for completion.</returns>
		IEnumerator waitForCompletion();

		/// <summary>
		/// Jumps the toe elapsed time. Useful for scrubbing back and forth over your animations.
		/// </summary>
		/// <param name="elapsedTime">Elapsedtime.</param>
		void jumpToElapsedTime( float elapsedTime );

		/// <summary>
		/// returned object can be anything you stored by passing a parameter of that type to CustomTweenBuilder
		/// </summary>
		object context { get; }

		/// <summary>
		/// the target object that the tween is attached to
		/// </summary>
		/// <returns>The target object.</returns>
		object getTargetObject();
	}
}

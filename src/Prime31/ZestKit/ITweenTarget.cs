namespace Prime31.ZestKit
{
	/// <summary>
	/// All custom tween targets must implement this interface
	/// </summary>
	public interface ITweenTarget<T> where T : struct
	{
		/// <summary>
		/// called each frame while the tween is running. Sets the tweened value.
		/// </summary>
		void setTweenedValue( T value );


		/// <summary>
		/// the target object that the tween is attached to
		/// </summary>
		/// <returns>The target object.</returns>
		object getTargetObject();
	}
}

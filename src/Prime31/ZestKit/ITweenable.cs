using UnityEngine;
using Prime31.ZestKit;

namespace Prime31.ZestKit
{
	/// <summary>
	/// None is 0 and the default, so an unset loop type does not loop.
	/// </summary>
	public enum LoopType
	{
		None,
		RestartFromBeginning,
		PingPong
	}


	/// <summary>
	/// StraightLine is 0 and the default.
	/// </summary>
	public enum SplineType
	{
		StraightLine,
		QuadraticBezier,
		CubicBezier,
		CatmullRom,
		Bezier
	}


	/// <summary>
	/// Position is 0 and the default. Position and EulerAngles are listed separately from their
	/// local forms.
	/// </summary>
	public enum TransformTargetType
	{
		Position,
		LocalPosition,
		LocalScale,
		EulerAngles,
		LocalEulerAngles
	}


	/// <summary>
	/// basic access to an ITweenable. Stuff like pausing, stopping and resuming. Used internally by TweenManager.
	/// </summary>
	public interface ITweenable
	{
		/// <summary>
		/// ticks this tween and returns true if it is complete
		/// </summary>
		/// <returns>The tick.</returns>
		bool tick();

		/// <summary>
		/// recycles this tween back into its object pool. Must be private and internal. Called by the TweenManager.
		/// </summary>
		void recycleSelf();

		/// <summary>
		/// returns true if this tween is currently running
		/// </summary>
		/// <returns><c>true</c>, if running was ised, <c>false</c> otherwise.</returns>
		bool isRunning();

		/// <summary>
		/// starts the tween
		/// </summary>
		void start();

		/// <summary>
		/// pauses the tween
		/// </summary>
		void pause();

		/// <summary>
		/// resumes the tween
		/// </summary>
		void resume();

		/// <summary>
		/// Stopsthis instance.
		/// </summary>
		/// <param name="bringToCompletion">set to true to have the tween brought to its natural completion.</param>
		void stop( bool bringToCompletion = false );
	}
}

// Replacement for the outside easing script Interpolate: the two easing curves and the two Ease
// calls that CameraControl uses.
using UnityEngine;

public static class Interpolate
{
	public enum EaseType
	{
		Linear,
		EaseOutCubic
	}

	public delegate float Function(float start, float distance, float elapsedTime, float duration);

	public static Function Ease(EaseType type)
	{
		return type == EaseType.EaseOutCubic ? (Function)EaseOutCubic : Linear;
	}

	public static Vector3 Ease(Function ease, Vector3 start, Vector3 distance, float elapsedTime, float duration)
	{
		return new Vector3(
			ease(start.x, distance.x, elapsedTime, duration),
			ease(start.y, distance.y, elapsedTime, duration),
			ease(start.z, distance.z, elapsedTime, duration));
	}

	static float Progress(float elapsedTime, float duration)
	{
		return duration <= 0f || elapsedTime >= duration ? 1f : elapsedTime / duration;
	}

	static float Linear(float start, float distance, float elapsedTime, float duration)
	{
		return start + distance * Progress(elapsedTime, duration);
	}

	static float EaseOutCubic(float start, float distance, float elapsedTime, float duration)
	{
		float t = Progress(elapsedTime, duration) - 1f;
		return start + distance * (t * t * t + 1f);
	}
}

/*
 * Names four easing curves: ease in-out, ease out, ease in, and linear.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum EaseType
	{
		EaseInOut,
		EaseOut,
		EaseIn,
		Linear
	}
}

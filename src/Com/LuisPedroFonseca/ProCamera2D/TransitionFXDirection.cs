/*
 * Chooses whether a transition effect runs horizontally or vertically.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum TransitionFXDirection
	{
		Horizontal,
		Vertical
	}
}

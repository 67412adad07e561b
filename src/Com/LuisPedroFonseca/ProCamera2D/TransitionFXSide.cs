/*
 * Four sides a transition effect can use: left, right, up, down.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum TransitionFXSide
	{
		Left,
		Right,
		Up,
		Down
	}
}

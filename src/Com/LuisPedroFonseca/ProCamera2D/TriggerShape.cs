/*
 * Chooses whether a trigger is a circle or a rectangle.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum TriggerShape
	{
		CIRCLE,
		RECTANGLE
	}
}

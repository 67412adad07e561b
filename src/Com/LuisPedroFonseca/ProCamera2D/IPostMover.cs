/*
 * Declares a PostMove callback taking delta time, plus a settable PMOrder int.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPostMover {

		void PostMove(float deltaTime);

		int PMOrder { get; set; }
	}
}

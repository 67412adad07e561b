/*
 * Declares a PreMove callback taking delta time, plus a settable PrMOrder int.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPreMover {

		void PreMove(float deltaTime);

		int PrMOrder { get; set; }
	}
}

/*
 * Takes delta time and a size, returns a replacement size, and exposes SOOrder.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface ISizeOverrider {

		float OverrideSize(float deltaTime, float originalSize);

		int SOOrder { get; set; }
	}
}

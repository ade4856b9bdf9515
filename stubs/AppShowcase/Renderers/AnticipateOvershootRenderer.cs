// Stands in for AppShowcase's step animation (AppShowcase.Renderers.AnticipateOvershootRenderer).
// Nothing is drawn on this device, so it only names the animation the overlay is given.
namespace AppShowcase.Renderers
{
    public class AnticipateOvershootRenderer
    {
    }
}

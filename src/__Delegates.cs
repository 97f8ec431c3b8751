/*
 * Declares a generic event handler whose event-arguments type is contravariant and unconstrained.
 */
namespace PELDEBEX.Library.CommonLibrary
{
    public delegate void EventHandlerEx<in TEventArgs>(object sender, TEventArgs e);
}

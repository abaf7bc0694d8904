/*
 * Declares the handler signature for events that pass an AbcEventArgs character.
 */
namespace Brarelor.WELVALIX
{
	delegate void ButtonPressedDelegate(object sender, AbcEventArgs e);
}

/*
 * Declares an empty internal class with no members or state.
 */
namespace ValneLio.Ingenico
{
    class DisplayClass
    {
    }
}

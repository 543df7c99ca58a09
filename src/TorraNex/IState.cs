/*
 * A saved state entry: an integer identifier paired with an integer value.
 */
namespace TorraNex
{
    public interface IState
    {
        int StateID { get; set; }
        int StateValue { get; set; }
    }
}

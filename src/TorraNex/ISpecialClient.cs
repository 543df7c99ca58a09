/*
 * Lets an object report whether it supports a special and activate it.
 */
namespace TorraNex
{
    public interface ISpecialClient
    {
        bool SupportSpecial(CSpecials.enSpecial Special);
        void ActivateSpeical(CSpecials.enSpecial Special);
    }
}

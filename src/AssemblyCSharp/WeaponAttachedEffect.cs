/*
 * Declares an empty class that holds no fields or methods.
 */
namespace AssemblyCSharp
{
    public class WeaponAttachedEffect
    {
    }
}

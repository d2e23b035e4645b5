/*
 * Lists player gender values; Unknown comes first, so it is the default value, zero.
 */
namespace IxroLix
{

    public enum PlayerGender
    {
        Unknown,
        Male,
        Female
    }

}

/*
 * Extension form of CCEnum.Get: the EnumDesc string of an enum value.
 */
public static class CCEnumExtensions
{
    public static string ToCCString(this System.Enum p, int index = 0)
    {
        return CCEnum.Get(p, index);
    }
}

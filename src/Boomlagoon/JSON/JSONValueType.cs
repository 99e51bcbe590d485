/*
 * Names the six JSON value kinds, from String at zero to Null at five.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String = 0,
        Number,
        Object,
        Array,
        Boolean,
        Null,
    }
}

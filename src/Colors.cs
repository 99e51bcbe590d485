/*
 * Names twenty-one basic colours as an enum, alphabetical from aqua at 0 to yellow at 20.
 */
using UnityEngine;

public enum Colors
{
    aqua,
    black,
    blue,
    brown,
    cyan,
    darkblue,
    fuchsia,
    green,
    grey,
    lightblue,
    lime,
    magenta,
    maroon,
    navy,
    olive,
    purple,
    red,
    silver,
    teal,
    white,
    yellow
}

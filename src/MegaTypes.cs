/*
 * Lists option enums for mesh deformation settings: affected axes and combinations, alter modes,
 * falloff curves, integrators, interpolation and repeat modes, melt and rubber presets, paint
 * modes, colour and weight channels, and job kinds. It also declares a context struct that bundles
 * a bounding box, an offset, a modifier set and a GameObject.
 */
using UnityEngine;

/// <summary>
/// Single axes come first and XYZ is 6, so zero selects X alone and None sits last at 7.
/// </summary>
public enum MegaAffect
{
    X = 0,
    Y,
    Z,
    XY,
    XZ,
    YZ,
    XYZ,
    None,
}

public enum MegaAlter
{
    Offset = 0,
    Scale,
    Both,
}

public enum MegaAxis
{
    X = 0,
    Y,
    Z,
}

public enum MegaBlendAnimMode
{
    Replace = 0,
    Additive,
}

public enum MegaChannel
{
    Red = 0,
    Green,
    Blue,
    Alpha,
}

public enum MegaDeformType
{
    Old = 0,
    RayCast,
    NearPoint,
}

/// <summary>
/// Unlike MegaAxis there is no Z member here, so the value 2 means XY.
/// </summary>
public enum MegaEffectAxis
{
    X = 0,
    Y,
    XY,
}

public enum MegaFallOff
{
    Gauss = 0,
    Linear,
    Point,
}

public enum MegaHandleType
{
    Position = 0,
    Free,
}

public enum MegaHoseSmooth
{
    SMOOTHALL = 0,
    SMOOTHNONE,
    SMOOTHSIDES,
    SMOOTHSEGS,
}

public enum MegaHoseType
{
    Round = 0,
    Rectangle,
    DSection,
}

public enum MegaIntegrator
{
    Euler = 0,
    Verlet,
    VerletTimeCorrected,
    MidPoint,
}

public enum MegaInterpMethod
{
    None = 0,
    Linear,
    Bez,
}

public enum MegaJobType
{
    Modifier = 0,
    FaceNormalCalc,
    VertexNormalCalc,
    FaceTangentCalc,
    VertexTangentCalc,
}

public enum MegaLinkSrc
{
    Position = 0,
    LocalPosition,
    Rotation,
    LocalRotation,
    Scale,
    DotRotation,
    Angle,
    RotationXY,
    RotationXZ,
    RotationYZ,
}

public enum MegaMeltMat
{
    Ice = 0,
    Glass,
    Jelly,
    Plastic,
    Custom,
}

/// <summary>
/// A struct, so copying it copies Offset as a Vector3 value while go still refers to the same
/// GameObject.
/// </summary>
public struct MegaModContext
{
    public MegaBox3      bbox;
    public Vector3       Offset;
    public MegaModifiers mod;
    public GameObject    go;
}

public enum MegaMorphAnimType
{
    Bezier = 0,
    Hermite,
}

public enum MegaNormType
{
    Normals = 0,
    Vertices,
    Average,
}

public enum MegaNormalMethod
{
    Unity = 0,
    Mega,
}

public enum MegaPaintMode
{
    Add = 0,
    Subtract,
    Set,
    Multiply,
}

public enum MegaRepeatMode
{
    Loop = 0,
    Clamp,
    PingPong,
}

public enum MegaRubberType
{
    Custom = 0,
    SoftRubber,
    HardRubber,
    Jelly,
    SoftLatex,
}

public enum MegaShapeEase
{
    Linear = 0,
    Sine,
}

public enum MegaVolumeType
{
    Box = 0,
    Sphere,
}

/// <summary>
/// Repeats MegaChannel's order and values 0 to 3 and adds None at 4.
/// </summary>
public enum MegaWeightChannel
{
    Red = 0,
    Green,
    Blue,
    Alpha,
    None,
}

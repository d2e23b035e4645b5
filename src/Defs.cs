// Enums and types

/// <summary>
/// Up Vector
/// </summary>
/// <remarks>
/// <table>
/// <tr><td>ControlPoint</td><td>Taken from first <see cref="CurvySplineSegment">ControlPoint</see> of the Segment</td></tr>
/// <tr><td>MinAxis</td><td>Up axis closest to object forward</td></tr>
/// </table>
/// </remarks>
public enum CurvyInitialUpDefinition
{
    /// <summary>Taken from first <see cref="CurvySplineSegment">ControlPoint</see> of the Segment</summary>
    ControlPoint,
    /// <summary>Up axis closest to object forward</summary>
    MinAxis
}

/// <summary>
/// Orientation Mode
/// </summary>
/// <remarks>
/// <table>
/// <tr><td>None</td><td></td></tr>
/// <tr><td>Tangent</td><td></td></tr>
/// <tr><td>ControlPoints</td><td>Interpolate between orientation of neighbour <see cref="CurvySplineSegment">ControlPoints</see></td></tr>
/// </table>
/// </remarks>
public enum CurvyOrientation
{
    /// <summary>
    /// Values are implicit (0, 1, 2). Unity stores enum fields as numbers, so reordering changes
    /// saved settings.
    /// </summary>
    None,
    Tangent,
    /// <summary>Interpolate between orientation of neighbour <see cref="CurvySplineSegment">ControlPoints</see></summary>
    ControlPoints
}

/// <summary>
/// Interpolation Mode
/// </summary>
/// <remarks>
/// <table>
/// <tr><td>Linear</td><td></td></tr>
/// <tr><td>CatmulRom</td><td>Catmul Rom Splines</td></tr>
/// <tr><td>TCB</td><td>Kochanek-Bartels Splines</td></tr>
/// <tr><td>Bezier</td><td></td></tr>
/// </table>
/// </remarks>
public enum CurvyInterpolation
{
    /// <summary>
    /// Declaration order fixes the numbers 0 to 3 that serialized fields hold.
    /// </summary>
    Linear,
    CatmulRom,
    /// <summary>
    /// Kochanek-Bartels curves are shaped per point by tension, continuity and bias.
    /// </summary>
    TCB,
    Bezier
}

/// <summary>
/// Orientation Swizzle Mode
/// </summary>
/// <remarks>
/// <table>
/// <tr><td>None</td><td></td></tr>
/// <tr><td>Segment</td><td>Spread Orientation rotation in one <see cref="CurvySplineSegment">CurvySplineSegment</see>. Orientation calculation must not be None!</td></tr>
/// <tr><td>Spline</td><td>Spread Orientation rotation evenly over the complete <see cref="CurvySpline">CurvySpline</see>. Orientation calculation must not be None!</td></tr>
/// </table>
/// </remarks>
public enum CurvyOrientationSwirl
{
    /// <summary>
    /// Values are implicit (0, 1, 2), so inserting a member shifts what stored fields mean.
    /// </summary>
    None,
    Segment,
    Spline
}

/// <summary>
/// Used to assign the action to perform if a CurvySpline is clamped
/// by the CurvyController.
/// </summary>
public enum CurvyClamping
{
    /// <summary>
    /// Values are implicit 0 to 2; Clamp is the default value.
    /// </summary>
    Clamp,
    Loop,
    PingPong
}

/// <summary>
/// Modes for <see cref="SplinePathCloneBuilder"/> cloning
/// </summary>
public enum SplinePathCloneBuilderMode
{
    /// <summary>Every clone gets its own Spline</summary>
    CloneIndividual,
    /// <summary>All clones stored in one Spline</summary>
    CloneGroup
}

/// <summary>
/// Requires implementers to provide Build, taking one flag named as requesting a full rebuild.
/// </summary>
public interface Ferr2D_IPath {
    void Build(bool aFullRebuild);
}

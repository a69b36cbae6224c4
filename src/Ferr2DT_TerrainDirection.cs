/// <summary>
/// Four directions numbered 0 to 3, with None set apart at 100.
/// </summary>
public enum Ferr2DT_TerrainDirection {
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    None = 100,
}

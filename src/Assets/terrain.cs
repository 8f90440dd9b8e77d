/// <summary>
/// Names the three kinds of ground: grass, ground and sand.
/// </summary>
public enum terrain
{
    Grass,
    Ground,
    Sand
}

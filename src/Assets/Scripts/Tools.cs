/// <summary>
/// Seven tool kinds, numbered from 0 for hand to 6 for seller.
/// </summary>
public enum Tools
{
    hand,
    seeder,
    water,
    shovel,
    terrainPack,
    builder,
    seller
}

/// <summary>
/// Static pool-name strings; two of them equal the POOL_VFX and POOL_PROJECTILES values in Prefs.
/// </summary>
public struct PoolName
{
    public static string VISUAL_EFFECTS = "Visual effects";
    public static string PROJECTILES = "Projectiles";
    public static string NPC = "NPC";
}

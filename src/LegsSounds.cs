/// <summary>
/// A third SoundManager subtype, also with no members of its own.
/// </summary>
public class LegsSounds : SoundManager {
}

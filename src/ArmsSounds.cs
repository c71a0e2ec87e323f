/// <summary>
/// Declares a SoundManager subtype that adds no members of its own.
/// </summary>
public class ArmsSounds : SoundManager {
}

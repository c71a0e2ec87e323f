/// <summary>
/// Declares another SoundManager subtype with an empty body.
/// </summary>
public class BodySounds : SoundManager {		
}

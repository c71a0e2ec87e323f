/*
 * Adds nothing to SoundManager; its type lets generic Play<T> lookups select it.
 */
using UnityEngine;

public class VoiceSounds : SoundManager
{
}

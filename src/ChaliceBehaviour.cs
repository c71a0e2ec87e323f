/*
 * A bonus pickup with no behaviour beyond BonusBehaviour.
 */
using UnityEngine;

public class ChaliceBehaviour : BonusBehaviour {

}

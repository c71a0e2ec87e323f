/*
 * A UI skin that a toggle button can point at.
 */
using UnityEngine;

public class ToggleableUIItem : MonoBehaviour
{
}

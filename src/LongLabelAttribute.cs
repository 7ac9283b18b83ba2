/*
 * Empty marker attribute that editor property drawers can target by type.
 */
using UnityEngine;

public class LongLabelAttribute : PropertyAttribute { }

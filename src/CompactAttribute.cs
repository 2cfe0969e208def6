using UnityEngine;

/// <summary>
/// An empty PropertyAttribute; it carries no data and only tags fields.
/// </summary>
public class CompactAttribute : PropertyAttribute
{
}

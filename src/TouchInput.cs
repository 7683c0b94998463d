using UnityEngine;

/// <summary>
/// The touch UI prefab's component, created by PlayerShipController on mobile. Nothing is called on it.
/// </summary>
public class TouchInput : MonoBehaviour
{
}

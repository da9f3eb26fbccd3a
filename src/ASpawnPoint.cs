using UnityEngine;

/// <summary>
/// A place of the map where something appears; its transform gives the position and facing.
/// </summary>
public abstract class ASpawnPoint : MonoBehaviour
{
}

using UnityEngine;

/// <summary>Holds the level being played.</summary>
public class LevelController : MonoBehaviour
{
	public Level level;
}

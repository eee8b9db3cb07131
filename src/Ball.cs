using UnityEngine;

/// <summary>The player's ball: where in the level it is.</summary>
public class Ball : MonoBehaviour
{
	public Position position;

	public Position GetPosition()
	{
		return position;
	}
}

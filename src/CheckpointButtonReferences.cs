using UnityEngine;
using UnityEngine.UI;

/// <summary>The parts of a checkpoint button: its cost, and the cost and free labels.</summary>
public class CheckpointButtonReferences : MonoBehaviour
{
	public Text checkpointCostText;

	public GameObject costObject;

	public GameObject freeObject;
}

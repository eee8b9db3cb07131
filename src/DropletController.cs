using UnityEngine;

/// <summary>The droplet animation on the daily challenge button.</summary>
public class DropletController : MonoBehaviour
{
}

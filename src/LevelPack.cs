using System;

/// <summary>A pack of stages: the resource name of each stage's level, in order.</summary>
[Serializable]
public class LevelPack
{
	public string[] levelResources;
}

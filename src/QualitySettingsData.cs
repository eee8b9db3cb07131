/*
 * A serializable holder of one graphics quality level number.
 */
using System;

[Serializable]
public class QualitySettingsData
{
	public int quality;

	public QualitySettingsData(int quality)
	{
		this.quality = quality;
	}
}

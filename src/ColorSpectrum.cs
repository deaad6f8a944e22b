/*
 * Reads the top pixel row of a Resources texture into a colour array, unloads the texture, and
 * samples that row by a 0-to-1 fraction.
 */
using UnityEngine;

public class ColorSpectrum
{
	public ColorSpectrum(string _filename)
	{
		Texture2D texture2D = Resources.Load(_filename) as Texture2D;
		if (texture2D == null)
		{
			Log.Error("Could not load " + _filename);
			return;
		}
		Color[] pixels = texture2D.GetPixels();
		this.colors = new Color[texture2D.width];
		for (int i = 0; i < texture2D.width; i++)
		{
			this.colors[i] = pixels[i + (texture2D.height - 1) * texture2D.width];
		}
		Resources.UnloadAsset(texture2D);
	}

	public Color GetValue(float _v)
	{
		// _v must lie in [0,1): with 64 colours, 0.5 gives index 32, while 1 would give 64.
		return this.colors[(int)((float)this.colors.Length * _v)];
	}

	public static bool Exists(string _filename)
	{
		return Resources.Load(_filename) != null;
	}

	private Color[] colors;
}

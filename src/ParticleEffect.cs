using UnityEngine;

/// <summary>
/// A particle effect to show at a position, with its light, colour and sound.
/// </summary>
public class ParticleEffect
{
	public string name;

	public Vector3 pos;

	public float lightValue;

	public Color color;

	public string soundName;

	public Transform parent;

	public bool bOLDCheckFade;

	public ParticleEffect(string _name, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parent, bool _bOLDCheckFade)
	{
		this.name = _name;
		this.pos = _pos;
		this.lightValue = _lightValue;
		this.color = _color;
		this.soundName = _soundName;
		this.parent = _parent;
		this.bOLDCheckFade = _bOLDCheckFade;
	}
}

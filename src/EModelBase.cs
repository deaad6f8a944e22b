using UnityEngine;

/// <summary>
/// The model of an entity: whether it shows, its head and its animation controller.
/// </summary>
public class EModelBase
{
	public AvatarController avatarController;

	public bool visible;

	public void SetVisible(bool _visible)
	{
		this.visible = _visible;
	}

	public Transform GetHeadTransform()
	{
		return null;
	}
}

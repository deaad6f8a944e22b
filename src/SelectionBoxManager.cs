using System.Collections.Generic;

/// <summary>
/// The boxes that mark things in the world for the debug tools (start points, entity spawners),
/// by category; the owner of a category answers for it. The box made active last is the selected one.
/// </summary>
public class SelectionBoxManager
{
	public static SelectionBoxManager Instance = new SelectionBoxManager();

	private Dictionary<string, SelectionCategory> categories = new Dictionary<string, SelectionCategory>();

	private string selectedCategory;

	private string selectedKey;

	/// <summary>The owner answers for the category's boxes.</summary>
	public void AddCategory(string _name, ISelectionBoxCallback _callback)
	{
		this.getCategory(_name).callback = _callback;
	}

	public Dictionary<string, SelectionCategory> GetCategories()
	{
		return this.categories;
	}

	public void AddSelectionBox(string _category, string _key, Vector3i _pos, Vector3i _size)
	{
		this.getCategory(_category).boxes[_key] = new KeyValuePair<Vector3i, Vector3i>(_pos, _size);
	}

	/// <summary>Making a box active selects it; making the selected one inactive leaves none selected.</summary>
	public void SetActive(string _category, string _key, bool _active)
	{
		if (_active)
		{
			this.selectedCategory = _category;
			this.selectedKey = _key;
		}
		else if (_category == this.selectedCategory && _key == this.selectedKey)
		{
			this.selectedCategory = null;
			this.selectedKey = null;
		}
	}

	public bool GetSelected(out string _category, out string _key)
	{
		_category = this.selectedCategory;
		_key = this.selectedKey;
		return _category != null;
	}

	public bool IsVisible(string _category)
	{
		return this.getCategory(_category).visible;
	}

	public void SetVisible(string _category, bool _visible)
	{
		this.getCategory(_category).visible = _visible;
	}

	private SelectionCategory getCategory(string _name)
	{
		SelectionCategory category;
		if (!this.categories.TryGetValue(_name, out category))
		{
			category = new SelectionCategory(_name);
			this.categories[_name] = category;
		}
		return category;
	}
}

/// <summary>A category of selection boxes: its boxes (position and size by key), whether they show, and its owner.</summary>
public class SelectionCategory
{
	public string name;

	public ISelectionBoxCallback callback;

	public bool visible = true;

	public Dictionary<string, KeyValuePair<Vector3i, Vector3i>> boxes = new Dictionary<string, KeyValuePair<Vector3i, Vector3i>>();

	public SelectionCategory(string _name)
	{
		this.name = _name;
	}
}

/// <summary>The owner of a selection category: what its boxes allow, and their properties window.</summary>
public interface ISelectionBoxCallback
{
	bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria);

	void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager);
}

public enum EnumSelectionBoxAvailabilities
{
	CanSetInvisible,
	CanShowProperties
}

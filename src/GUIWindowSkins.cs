/*
 * Loads every Texture2D under the Skins resource folder and picks one at construction. It uses the
 * stored skin.index preference, or a random index when none is stored, and the picked texture is
 * set to point filtering. Opening, closing, drawing and updating add nothing beyond the base
 * window.
 */
using System;
using UnityEngine;

 
public class GUIWindowSkins : GUIWindow
{

	
	private UnityEngine.Object[] skins;
	
	private Texture2D skinTexture;
	
	private int skinIndex;
	
	public GUIWindowSkins() : base(ID, 450, 500, true)
	{
		skins = LoadSkins();
        if (PlayerPrefs.HasKey("skin.index"))
        {
            skinIndex = PlayerPrefs.GetInt("skin.index");
        }
        else
        {
            skinIndex = UnityEngine.Random.Range(0, skins.Length);
        }
        // A stored index past the end of the loaded skins falls back to 0; for example, index 7
        // with 5 skins gives 0.
        if (skinIndex >= skins.Length)
        {
            skinIndex = 0;
        }

        // An empty Skins resource folder leaves no skin picked.
        if (skins.Length > 0)
        {
            skinTexture = (Texture2D)skins[skinIndex];
            skinTexture.filterMode = FilterMode.Point;
        }
	}
	
	public static string ID = typeof(GUIWindowSkins).Name;
    
    public override void OnGUI(bool _inputActive)
    {
        base.OnGUI(_inputActive);
    }
    
    public override void Update()
    {
    }
    
    public static UnityEngine.Object[] LoadSkins()
    {
        return Resources.LoadAll("Skins", typeof(Texture2D));
    }

    public override void OnOpen()
    {
    }
    
    public override void OnClose()
    {
    }
}

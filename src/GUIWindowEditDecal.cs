/*
 * Edits the decal of one block. SetBlock must run before the window is drawn: it records the
 * block's position and the clicked face, and reads the block value from the world. OnGUI changes
 * that value through a toggle and a texture-index field. Ok sends it back with SetBlockRPC and
 * closes the window.
 */
using UnityEngine;

 
public class GUIWindowEditDecal : GUIWindow
{
	
	private Vector3i blockPos;
	
	/// <summary>
	/// Block value read in SetBlock. The toggle and the index field change this field, and nothing
	/// reaches the world until Ok passes it to SetBlockRPC.
	/// </summary>
	private BlockValue block;
	
	private BlockFace blockFace;
	
	private GameManager gameManager;
	
	public GUIWindowEditDecal(GameManager _gm) : base(ID, 220, 140, true)
	{
		gameManager = _gm;
	}
	
	public static string ID = typeof(GUIWindowEditDecal).Name;
   
    public override void OnGUI(bool _inputActive)
    {
        base.OnGUI(_inputActive);
        GUILayout.Space(20f);
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        block.hasDecal = GUILayout.Toggle(block.hasDecal, " Decal on", GUILayout.Width(80f));
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Texture idx:", GUILayout.Width(80f));
        // An empty or non-numeric field keeps the index; the byte cast keeps only the low 8 bits,
        // so 300 becomes 44.
        int textureIdx;
        if (int.TryParse(GUILayout.TextField(block.decalTex.ToString(), GUILayout.Width(40f)), out textureIdx))
            block.decalTex = (byte)textureIdx;
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        if (GUILayoutButton("Ok"))
        {
            // With the decal on, it goes on the face recorded by SetBlock. With it off, the face
            // is reset to Top.
            if (block.hasDecal)
            {
                block.decalFace = blockFace;
            }
            else
            {
                block.decalFace = BlockFace.Top;
            }
            gameManager.World.SetBlockRPC(blockPos, block);
            windowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.EndVertical();
    }
 
    public void SetBlock(Vector3i _blockPos, BlockFace _blockFace)
    {
        blockFace = _blockFace;
        blockPos = _blockPos;
        block = gameManager.World.GetBlock(_blockPos);
    }
	
	
}

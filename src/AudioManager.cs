namespace AudioManager
{
	/// <summary>
	/// Plays the game's sounds; sound itself is the engine's part.
	/// </summary>
	public class AudioManager
	{
		public static bool DebugOutput;

		/// <summary>A sound at the entity, heard by the players around it.</summary>
		public void PlayOneShot(int _entityId, string _clipName)
		{
		}

		/// <summary>A sound at the position.</summary>
		public void PlayOneShot(UnityEngine.Vector3 _position, string _clipName)
		{
		}

		/// <summary>A sound at the entity, heard by this player alone.</summary>
		public void PlayLocalOneShot(int _entityId, string _clipName)
		{
		}
	}
}

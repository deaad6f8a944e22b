namespace AudioManager
{
	/// <summary>How a sound plays: once, or looping until it is stopped.</summary>
	public enum EnumSoundPlayMode : byte
	{
		OneShot,
		Loop
	}

	/// <summary>
	/// Plays the game's sounds; sound itself is the engine's part. On the server ServerAudio passes a
	/// player's sounds on to the players who track the entity that makes them; a client has
	/// ClientAudio and plays what the server passes on.
	/// </summary>
	public class AudioManager
	{
		public static bool DebugOutput;

		/// <summary>The click of a button of the interface.</summary>
		public static void PlayButtonClick()
		{
		}

		public ServerAudio ServerAudio;

		public ClientAudio ClientAudio;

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

		/// <summary>A sound at the entity, on this machine.</summary>
		public void PlayLocalSound(Entity _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
		}
	}

	/// <summary>The server's part of the sound.</summary>
	public class ServerAudio
	{
		private World world;

		public ServerAudio(World _world)
		{
			this.world = _world;
		}

		/// <summary>A player's sound at the entity: the players that track the entity hear it, the player who made it already has.</summary>
		public void PlaySoundFromPlayer(int _playerId, Entity _entity, string _clipName, EnumSoundPlayMode _playMode)
		{
			this.world.audioManager.PlayLocalSound(_entity, _clipName, _playMode);
			this.world.entityTracker.SendToEntityTrackers(_entity.entityId, _playerId, new NetPackageAudioManagerClientMessage(_playerId, _entity.entityId, _clipName, _playMode));
		}
	}

	/// <summary>A client's part of the sound: it plays what the server passes on (PlayLocalSound).</summary>
	public class ClientAudio
	{
	}
}

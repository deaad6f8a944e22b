/*
 * Carries a request to play a named clip on an entity, along with a player id and a play mode.
 * Write puts the base header and then the fields, and Read reads those fields in the same order.
 * On Process, world audio plays the clip as coming from that player, or else the client plays it
 * locally.
 */
using System.IO;

public class NetPackageAudioManagerClientMessage : NetPackage
{
	public NetPackageAudioManagerClientMessage()
	{
		
	}

	public NetPackageAudioManagerClientMessage(int playerId, int entityId, string clipName, AudioManager.EnumSoundPlayMode playMode)	{
		m_PlayerId = playerId;
		m_EntityId = entityId;
		m_clipName = clipName;
		m_PlayMode = playMode;
	}

	public override NetPackageType GetMessageType ()
	{
		return NetPackageType.AudioManagerClientMessage;
	}

	public override void Read (BinaryReader _reader)
	{
		m_PlayerId = _reader.ReadInt32();
		m_EntityId = _reader.ReadInt32();
		m_clipName = _reader.ReadString();
		// The play mode travels as one byte, so its values must fit in 0 to 255.
		m_PlayMode = (AudioManager.EnumSoundPlayMode)_reader.ReadByte();
		// An empty string on the wire is turned back into null, since Write sends null as empty.
		if(m_clipName.IsEmpty())
		{
			m_clipName = null;
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(m_PlayerId);
		_writer.Write(m_EntityId);
		_writer.Write(m_clipName != null ? m_clipName : string.Empty);
		_writer.Write((byte)m_PlayMode);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if(_world == null)
		{
			return;
		}
			
		if(_world.audioManager != null)
		{
			ClientEntity entity = _world.GetEntity(m_EntityId);
			if(entity != null)
			{
				// Server audio takes precedence over client audio.
				if(_world.audioManager.ServerAudio != null)
	            {
					_world.audioManager.ServerAudio.PlaySoundFromPlayer(m_PlayerId, entity, m_clipName, m_PlayMode);
	            }
				else if (_world.audioManager.ClientAudio != null)
				{
					_world.audioManager.PlayLocalSound (entity, m_clipName, m_PlayMode);
				}
			}
		}
	}

    public override int GetLength()
    {
        return 10;
    }

	public int m_PlayerId;
	public int m_EntityId;
	public string m_clipName;
	public AudioManager.EnumSoundPlayMode m_PlayMode;
}

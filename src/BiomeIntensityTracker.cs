/*
 * Remembers, for each registered player, the biome intensity last sent to them. Each update pass
 * sends a BiomeIntensityPackage only when the intensity under a spawned player's block column
 * differs from that value. AddPlayer must come before any update that includes the player, because
 * the lookup is read by indexer. Adding the same player twice throws from Dictionary.Add.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BiomeIntensityTracker
{
	private HashSet<EntityPlayer> clients = new HashSet<EntityPlayer>();
	private Dictionary<EntityPlayer, BiomeIntensity> intensityLookup = new Dictionary<EntityPlayer, BiomeIntensity>();

	public void AddPlayer(EntityPlayer _ep)
	{
		clients.Add(_ep);
		intensityLookup.Add(_ep, BiomeIntensity.None);
	}

	public void RemovePlayer(EntityPlayer _ep)
	{
		clients.Remove(_ep);
		intensityLookup.Remove(_ep);
	}

	public void SendBiomeIntensityUpdates(IBiomeProvider _biomeProvider)
	{
		if (_biomeProvider == null)
			return;

		foreach (var ep in clients)
		{
			if (!ep.Spawned)
				continue;

			var pos = ep.GetPosition();
			int intX = GameUtils.toBlockXZ(pos.x);
			int intZ = GameUtils.toBlockXZ(pos.z);
			BiomeIntensity biomeIntens = _biomeProvider.GetBiomeIntensityAt(intX, intZ);

			// The first comparison is against None, so a newly added player gets a package as soon
			// as they stand somewhere whose intensity is not None.
			if (!intensityLookup[ep].Equals(biomeIntens))
			{
				// The cache is written before sending, so if the send throws, it is not retried
				// until the intensity changes again.
				intensityLookup[ep] = biomeIntens;

                try
                {
                    SingletonMonoBehaviour <ConnectionManager>.Instance.SendToConnectedClients(ep.entityId, 1, new BiomeIntensityPackage(biomeIntens));
                }
                catch (Exception e)
				{
					Log.Error(""+e.Message);
				}
			}

		}
	}
}

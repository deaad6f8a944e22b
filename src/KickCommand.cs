/*
 * Console command that finds players by a name fragment or entity id and disconnects a single
 * match. Run builds a match list from the world's player entities. No match, or several matches,
 * only prints messages. One match is sent a DisconnectMessage, and its client is marked logged out
 * and its network connection closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Searches for and kicks a player based on name or player ID.
///
/// Syntax: kick playername reason
/// Where playername can be the username or Id and the reason is optional
///
/// </summary>
public class KickCommand : ConsoleCommand
{
    private GameManager gameManager;

    public KickCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names() => new[] { "kick", string.Empty };

    public override void Run(string[] _params)
    {
        if (_params.Length > 0)
        {
            string playerName = _params[0];
            string reason = string.Empty;
            if (_params.Length > 1)
            {
                // Each remaining parameter is appended after a space, e.g. ["bob","spam","bot"]
                // gives " spam bot".
                for (int i = 1; i < _params.Length; i++)
                {
                    reason = reason + " " + _params[i];
                }
            }
            List<EntityPlayer> result = new List<EntityPlayer>();
            foreach (EntityPlayer entity in gameManager.World.playerEntities.dict.Values)
            {
                // The name test ignores spaces and case and accepts substrings, so "big b" matches
                // "BigBob". Otherwise the trimmed input must equal the entity id text; either way
                // a player is added at most once.
                if (entity.EntityName.Replace(" ", string.Empty).ToLower()
                    .Contains(playerName.Replace(" ", string.Empty).ToLower()))
                    result.Add(entity);
                else if (entity.entityId.ToString().Equals(playerName.Trim()))
                    result.Add(entity);
            }

            if (result.Count == 0)
            {
                m_Console.PrintLine("No players found with name containing or player id of '" + playerName + "'");
            }
            else if (result.Count == 1)
            {
                var player = result[0];
                m_Console.PrintLine(string.Format("Kicking Player {0}", player.EntityName));
                ConnectionManager.Instance.SendToConnectedClients(player.entityId, 1,
                    new DisconnectMessage());
                // Finds the client whose id maps to the player's entity id and stops at the first
                // one, so at most one connection is closed.
                foreach (ClientInfo clientInfo in ConnectionManager.Instance.GetClients())
                {
                    if (player.entityId == ConnectionManager.Instance.GetEntityIdForClientId(clientInfo.clientId))
                    {
                        ConnectionManager.Instance.SetIsLoggedIn(clientInfo.clientId, false);
                        Network.CloseConnection(clientInfo.networkPlayer, true);
                        break;
                    }
                }
            }
            else
            {
                m_Console.PrintLine(string.Format("{0} players found with name containing or id of '{1}' please refine search:", result.Count, playerName));
                // Candidates are listed from 1 with name and id so the user can narrow the search.
                for (int i = 0; i < result.Count; i++)
                {
                    m_Console.PrintLine(string.Format("{0}. name: {1} id: {2}", (i + 1), result[i].EntityName, result[i].entityId));
                }
            }
        }
        else
        {
            m_Console.PrintLine("Invalid syntax. " + this.Description());
        }
    }

    public override string Description() => "Kicks user with optional reason. \"kick playername reason\"";
}

/*
 * Handles the "ban" console command. It resolves a player by name fragment or entity id, or by a
 * raw numeric id when no loaded player matches. It then records a ban until a computed time
 * through adminTools and disconnects the player if they are online. Run does the matching and the
 * kicking, while GetDateTimeFromResolutionAndDays turns an amount and a unit word into the end
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BanCommand : ConsoleCommand{

    private GameManager gameManager;

    public BanCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "ban",
            string.Empty
        };
    }

    public override void Run(string[] _params)
    {
        if (_params.Length == 3)
        {
            string nameOrId = _params[0];
            double amount = Convert.ToDouble(_params[1]);
            string resolution = _params[2];
            List<EntityPlayer> list = new List<EntityPlayer>();
            // A player matches if the query is a space-free, lower-case substring of the name, or
            // else if the trimmed query equals the entity id exactly.
            foreach (EntityPlayer entityPlayer in this.gameManager.World.playerEntities.dict.Values)
            {
                if (entityPlayer.EntityName.Replace(" ", string.Empty).ToLower().Contains(nameOrId.Replace(" ", string.Empty).ToLower()))
                {
                    list.Add(entityPlayer);
                }
                else if (entityPlayer.entityId.ToString().Equals(nameOrId.Trim()))
                {
                    list.Add(entityPlayer);
                }
            }
            if (list.Count == 0)
            {
                string playerId = nameOrId.Trim();
                // When no loaded player matches, a trimmed query longer than five characters that
                // parses as an unsigned 64-bit integer is taken as a player id. That id is banned
                // directly, even if the player is not in the world.
                if (playerId.Length > 5 && ulong.TryParse(playerId, out _))
                {
                    DateTime date = GetDateTimeFromResolutionAndDays(amount, resolution);
                    this.m_Console.PrintLine(string.Format("Banning Steam ID {0} until {1}", playerId, date));
                    this.gameManager.adminTools.AddBan(playerId, date);
                    // The ban is recorded before this search. Connected players are searched for
                    // the one whose Authenticator id equals the query. The first such player is
                    // sent the ban notice and the disconnect message, their client connections are
                    // marked logged out and closed, and the loop stops.
                    foreach (EntityPlayer entityPlayer2 in this.gameManager.World.GetPlayers())
                    {
                        if (playerId == SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityPlayer2.EntityName))
                        {
                            SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer2.entityId, 1, new BanNoticeMessage("Banned"));
                            SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer2.entityId, 1, new DisconnectMessage());
                            foreach (ClientInfo cInfo in SingletonMonoBehaviour<ConnectionManager>.Instance.GetClients())
                            {
                                if (entityPlayer2.entityId == SingletonMonoBehaviour<ConnectionManager>.Instance.GetEntityIdForClientId(cInfo.clientId))
                                {
                                    SingletonMonoBehaviour<ConnectionManager>.Instance.SetIsLoggedIn(cInfo.clientId, false);
                                    UnityEngine.Network.CloseConnection(cInfo.networkPlayer, true);
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    this.m_Console.PrintLine("No players found with name containing or player id or steam id of '" + nameOrId + "'");
                }
            }
            else if (list.Count == 1)
            {
                // With a single match, the player is notified and disconnected first. The ban is
                // recorded last, under the id Authenticator gives for the entity name.
                var entityPlayer = list[0];
                DateTime date2 = GetDateTimeFromResolutionAndDays(amount, resolution);
                this.m_Console.PrintLine(string.Format("Banning Player {0}, SteamID {1}", entityPlayer.EntityName, SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityPlayer.EntityName)));
                SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer.entityId, 1, new BanNoticeMessage("Banned"));
                SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer.entityId, 1, new DisconnectMessage());
                // Every client whose entity id maps to this player is logged out and has its
                // connection closed, not only the first one.
                foreach (ClientInfo clientInfo2 in SingletonMonoBehaviour<ConnectionManager>.Instance.GetClients())
                {
                    if (entityPlayer.entityId == SingletonMonoBehaviour<ConnectionManager>.Instance.GetEntityIdForClientId(clientInfo2.clientId))
                    {
                        SingletonMonoBehaviour<ConnectionManager>.Instance.SetIsLoggedIn(clientInfo2.clientId, false);
                        UnityEngine.Network.CloseConnection(clientInfo2.networkPlayer, true);
                    }
                }
                this.gameManager.adminTools.AddBan(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityPlayer.EntityName), date2);
            }
            else
            {
                this.m_Console.PrintLine(string.Format("{0} players found with name containing or id of '{1}' please refine search:", list.Count, nameOrId));
                for (int i = 0; i < list.Count; i++)
                {
                    this.m_Console.PrintLine(string.Format("{0}. name: {1} id: {2}", i + 1, list[i].EntityName, list[i].entityId));
                }
            }
            return;
        }
        this.m_Console.PrintLine("Invalid syntax. " + this.Description());
    }

    /// <summary>
    /// Adds amount, in the unit named by resolution, to the current local time. The unit is matched
    /// by prefix and ignores case, so "Hours" and "hour" both work but "min" does not. An unknown
    /// unit leaves the time at now. Weeks become seven days each. Months and years cast amount to
    /// int and drop the fraction, so 1.5 months adds one month, while 1.5 hours adds 90 minutes.
    /// </summary>
    private static DateTime GetDateTimeFromResolutionAndDays(double amount, string resolution)
    {
        DateTime result = DateTime.Now;
        if (resolution.ToLower().StartsWith("minute"))
        {
            result = result.AddMinutes(amount);
        }
        else if (resolution.ToLower().StartsWith("hour"))
        {
            result = result.AddHours(amount);
        }
        else if (resolution.ToLower().StartsWith("day"))
        {
            result = result.AddDays(amount);
        }
        else if (resolution.ToLower().StartsWith("week"))
        {
            result = result.AddDays(amount * 7);
        }
        else if (resolution.ToLower().StartsWith("month"))
        {
            result = result.AddMonths((int)amount);
        }
        else if (resolution.ToLower().StartsWith("year"))
        {
            result = result.AddYears((int)amount);
        }
        return result;
    }

    public override string Description() {
        return "Bans user for x timeframe. \"ban playername 1 hour\" timeframes allowed: minutes, hours, days, weeks, months, years";
    }
}

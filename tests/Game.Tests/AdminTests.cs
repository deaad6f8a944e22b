/*
 * Checks the server's admin commands from end to end: peers join, commands are typed on the server
 * console through Scene.Type, and the asserts read the text output, the packages each peer got,
 * its connection state and the stored permission levels. A name given to a command matches any
 * part of a player's name, whatever its case. An ambiguous or unknown name gets a message and no
 * action. The last test drives the same console over HTTP.
 */
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdminTests
{
	[Fact]
	public void AdminModWhitelistAndCpResolveOnePlayerByNameOrId()
	{
		GameManager gm = Scene.Start();
		new Peer("Bob Builder", "76561198000000001");
		new Peer("Bobby", "76561198000000002");
		// "builder" and "bobby" each match one peer, but "bob" matches both and changes nothing;
		// "admin add 1" lacks its level.
		string output = Scene.Type(gm, "admin add builder 0", "mod update bobby 2", "whitelist add bob 1", "admin remove nobody", "cp add say 5", "admin add 1");
		Assert.Contains("builder added to admins with permission level of 0.", output);
		Assert.Contains("bobby updated with permission level of 2.", output);
		Assert.Contains("2 players found with name containing or id of 'bob' please refine search:", output);
		Assert.Contains("1. name: Bob Builder id: 1", output);
		Assert.Contains("No players found with name containing or player id of 'nobody'", output);
		Assert.Contains("command say added to command permissions with permission level of 5.", output);
		Assert.Contains("Missing permission level, use \"admin add playername_or_id permission_level\"", output);
		// Levels are kept under the steam id, not the name.
		Assert.Equal(0, gm.adminTools.GetPlayerLevel("76561198000000001"));
		Assert.Equal(2, gm.adminTools.GetPlayerLevel("76561198000000002"));
	}

	[Fact]
	public void RemoteCommandRunsOnlyWhenThePlayersLevelAllowsAndAnswersThatPlayerAlone()
	{
		GameManager gm = Scene.Start();
		Peer alice = new Peer("Alice", "111111");
		Peer bob = new Peer("Bob", "222222");
		// The refusal names the full command, so "lt" is resolved before the check.
		alice.Command("Alice", "lt");
		Assert.Equal(new[] { "*** ERROR: you are not allowed to run 'listthreads'" }, alice.consoleLines);
		Scene.Type(gm, "mod add alice 3", "cp add lt 3");
		alice.consoleLines.Clear();
		alice.Command("Alice", "lt");
		Assert.Equal("Threads:", alice.consoleLines[0]);
		// Output goes back only to the peer who ran the command.
		Assert.Empty(bob.consoleLines);
		// Now alice, at level 3, is refused: she passes a level-3 command but not a level-2 one.
		Scene.Type(gm, "cp update lt 2");
		alice.Command("Alice", "lt nothing");
		Assert.Equal("*** ERROR: you are not allowed to run 'listthreads'", alice.consoleLines[alice.consoleLines.Count - 1]);
		Scene.Type(gm, "cp add cp 3");
		// A non-numeric level may throw; Record.Exception lets the test go on to the later checks.
		Record.Exception(() => alice.Command("Alice", "cp add say x"));
		int lines = alice.consoleLines.Count;
		Assert.Contains("Threads:", Scene.Type(gm, "lt"));
		// The server's own "lt" is answered on its console and adds nothing to alice's lines.
		Assert.Equal(lines, alice.consoleLines.Count);
	}

	[Fact]
	public void BanKicksAndRefusesThePlayerUntilTheBanIsOver()
	{
		GameManager gm = Scene.Start();
		Peer carl = new Peer("Carl", "333333");
		string output = Scene.Type(gm, "ban carl 1 hour");
		Assert.Contains("Banning Player Carl, SteamID 333333", output);
		// BiomeIntensity packages are filtered out; the ban sends its notice before the
		// disconnect.
		Assert.Equal(new[] { NetPackageType.BanNotice, NetPackageType.Disconnect }, carl.packages.FindAll((NetPackageType t) => t != NetPackageType.BiomeIntensity));
		Assert.False(Network.IsConnected(carl.player));
		Assert.Empty(gm.World.GetPlayers());
		// Coming back with the banned steam id is refused with the same two packages.
		Peer again = new Peer("Carl", "333333");
		Assert.False(Network.IsConnected(again.player));
		Assert.Equal(new[] { NetPackageType.BanNotice, NetPackageType.Disconnect }, again.packages);

		// A steam id that never joined can still be banned, but "12345" matches neither a player
		// nor a steam id.
		Assert.Contains("Banning Steam ID 4444444 until", Scene.Type(gm, "ban 4444444 2 days"));
		Assert.False(Network.IsConnected(new Peer("Dora", "4444444").player));
		Assert.Contains("No players found with name containing or player id or steam id of '12345'", Scene.Type(gm, "ban 12345 1 day"));
		// A 0-minute ban is already over, so the peer gets in.
		Scene.Type(gm, "ban 5555555 0 minutes");
		Assert.True(Network.IsConnected(new Peer("Eve", "5555555").player));
	}

	[Fact]
	public void AWhitelistLetsInOnlyItsPlayersAdminsAndModeratorsAndGivesItsLevel()
	{
		GameManager gm = Scene.Start();
		Peer alice = new Peer("Alice", "111111");
		new Peer("Carl", "333333");
		Scene.Type(gm, "whitelist add alice 2", "mod add carl 3");
		Assert.Equal(2, gm.adminTools.GetPlayerLevel("111111"));
		// The non-numeric level leaves level 2 in place, and the console keeps answering.
		Assert.Contains("Chat: 'Server': after", Scene.Type(gm, "whitelist update alice two", "say after"));
		Assert.Equal(2, gm.adminTools.GetPlayerLevel("111111"));
		// With the whitelist not empty, a peer on none of the lists is refused as a banned one is.
		Peer bob = new Peer("Bob", "222222");
		Assert.False(Network.IsConnected(bob.player));
		Assert.Equal(new[] { NetPackageType.BanNotice, NetPackageType.Disconnect }, bob.packages);
		Assert.True(Network.IsConnected(new Peer("Carl", "333333").player));
		Assert.True(Network.IsConnected(new Peer("Alice", "111111").player));
	}

	[Fact]
	public void KickClosesThatPlayersConnection()
	{
		GameManager gm = Scene.Start();
		Peer dan = new Peer("Dan", "666666");
		Peer erin = new Peer("Erin", "777777");
		Assert.Contains("Kicking Player Dan", Scene.Type(gm, "kick dan too loud"));
		// A kick sends only the disconnect, with no ban notice.
		Assert.Equal(new[] { NetPackageType.Disconnect }, dan.packages.FindAll((NetPackageType t) => t != NetPackageType.BiomeIntensity));
		Assert.False(Network.IsConnected(dan.player));
		Assert.True(Network.IsConnected(erin.player));
		Assert.Equal(new[] { "Erin" }, gm.World.GetPlayers().ConvertAll((EntityPlayer p) => p.EntityName));
	}

	[Fact]
	public void ControlPanelLogsInRunsACommandAndShowsTheOutput()
	{
		GameManager gm = Scene.Start();
		// The password holds &, =, space and +, which a form body would split or change;
		// EscapeDataString keeps it whole.
		GamePrefs.Set(EnumGamePrefs.ControlPanelPassword, "p&ss=w rd+");
		string url = "http://localhost:" + GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort) + "/command";
		// Each request comes on a new connection, from another port, as a browser may send it.
		System.Func<string, string> post = (string _body) =>
		{
			using (HttpClient http = new HttpClient())
			{
				return http.PostAsync(url, new StringContent(_body)).Result.Content.ReadAsStringAsync().Result;
			}
		};
		// Each reply is "token^text", and a failed login has null as its token.
		Assert.Equal("null^Login Failed", post("command=login&password=wrong"));
		string[] login = post("command=login&password=" + System.Uri.EscapeDataString("p&ss=w rd+")).Split('^');
		Assert.Equal("Logged In", login[1]);
		// The token from this reply fetches the command's output; two frames first let the game
		// run the queued command.
		string token = post("command=serverCommand&serverCommand=" + System.Uri.EscapeDataString("say \"a/b+c\" hi") + "&token=" + login[0]).Split('^')[0];
		Scene.Frames(2);
		string[] output = post("command=consoleOutput&token=" + token).Split('^');
		// The output is HTML-escaped, with a <br> after each line.
		Assert.Contains("Chat: &apos;Server&apos;: &quot;a/b+c&quot; hi<br>", output[1]);
		// A second read with the same token gets null as its token.
		Assert.StartsWith("null^", post("command=consoleOutput&token=" + token));
	}
}

/*
 * Shows players ranked by zombie kills, then totals per team. OnOpen calls UpdateStats, so the
 * rows are a snapshot taken when the window opens. OnGUI redraws that snapshot every frame and
 * never refreshes it. One shared GUIStyle draws every label, and its size, weight and colour are
 * set again before each group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindowScoreboard : GUIWindow {
  /// <summary>
  /// The class name is passed to the base constructor as the window's ID.
  /// </summary>
  public static string ID = typeof(GUIWindowScoreboard).Name;

  private GameManager gameManager;
  private List<EntityPlayer> players = new List<EntityPlayer>();
  /// <summary>
  /// Each array has five slots; the layout is given on UpdateStats.
  /// </summary>
  private List<int[]> teamStats = new List<int[]>();
  /// <summary>
  /// Every label in OnGUI changes this style, so each block sets all the fields it relies on.
  /// </summary>
  private GUIStyle labelStyle = new GUIStyle();
  private Font font;

  public GUIWindowScoreboard(GameManager _gm) : base(GUIWindowScoreboard.ID, 505, 300, true) {
    this.gameManager = _gm;
    this.font = (Font) Resources.Load("Fonts/font", typeof (Font));
    this.labelStyle.font = this.font;
  }

  public override void OnGUI(bool _inputActive) {
    base.OnGUI(_inputActive);
    int left = 0;
    int top = 10;
    int labelWidth = 100;
    int headerHeight = 28;
    this.labelStyle.fontSize = 10;
    this.labelStyle.normal.textColor = Color.white;
    this.labelStyle.fontStyle = FontStyle.Bold;
    GUI.Label(new Rect(20f, top, 300f, headerHeight), "Game type: " + GamePrefs.GetString(EnumGamePrefs.GameMode), this.labelStyle);
    // The header row sits 30 px below the game-type line, at y = 40.
    int headerY = top + 30;
    this.labelStyle.fontStyle = FontStyle.Bold;
    int playerX = left + 40;
    GUI.Label(new Rect(playerX, headerY, labelWidth, headerHeight), "Player", this.labelStyle);
    // The column anchors are Player 40, Zombies 260, Player 320, Score 380 and Died 440. Each
    // header is drawn a few pixels left of its anchor, for example Zombies at 242.
    int zombiesX = playerX + 220;
    GUI.Label(new Rect(zombiesX - 18, headerY, labelWidth, headerHeight), "Zombies", this.labelStyle);
    int playersX = zombiesX + 60;
    GUI.Label(new Rect(playersX - 12, headerY, labelWidth, headerHeight), "Player", this.labelStyle);
    int scoreX = playersX + 60;
    GUI.Label(new Rect(scoreX - 10, headerY, labelWidth, headerHeight), "Score", this.labelStyle);
    int diedX = scoreX + 60;
    GUI.Label(new Rect(diedX - 8, headerY, labelWidth, headerHeight), "Died", this.labelStyle);
    // The first player row is at 40 + 23 = 63, and the rows are 18 px apart, so row n is at 63 +
    // 18n.
    int rowY = headerY + (headerHeight - 5);
    this.labelStyle.fontSize = 16;
    int rowHeight = 18;
    int index = 0;
    foreach (EntityPlayer entityPlayer in this.players) {
      this.labelStyle.fontSize = 10;
      this.labelStyle.fontStyle = FontStyle.Bold;
      this.labelStyle.normal.textColor = Color.white;
      int rankX = 20;
      // The rank is the 1-based position in the sorted list.
      GUI.Label(new Rect(rankX, rowY, 15f, 22f), string.Empty + (index + 1) + ".", this.labelStyle);
      this.labelStyle.fontStyle = FontStyle.Normal;
      this.labelStyle.normal.textColor = entityPlayer.GetTeamColor();
      int nameX = rankX + 20;
      GUI.Label(new Rect(nameX, rowY, 220f, 22f), entityPlayer.EntityName, this.labelStyle);
      // Before DigitOffset, the number columns start at x2 = 220, x3 = 276, x4 = 361 and x5 = 416.
      int x1 = nameX + 220;
      int x2 = x1 - 40;
      // GUIUtils.DigitOffset shifts each number's x position by a value computed from the number and a
      // width factor, so the columns line up.
      GUI.Label(new Rect(x2 + GUIUtils.DigitOffset(entityPlayer.KilledZombies, 10f), rowY, 60f, 22f), string.Empty + entityPlayer.KilledZombies, this.labelStyle);
      int x3 = x2 + 56;
      GUI.Label(new Rect(x3 + GUIUtils.DigitOffset(entityPlayer.KilledPlayers, 10f), rowY, 60f, 22f), string.Empty + entityPlayer.KilledPlayers, this.labelStyle);
      int x4 = x3 + 85;
      // Score and Died use width factor 6, while the kill columns use 10.
      GUI.Label(new Rect(x4 + GUIUtils.DigitOffset(entityPlayer.Score, 6f), rowY, 60f, 22f), string.Empty + entityPlayer.Score, this.labelStyle);
      int x5 = x4 + 55;
      GUI.Label(new Rect(x5 + GUIUtils.DigitOffset(entityPlayer.Died, 6f), rowY, 60f, 22f), string.Empty + entityPlayer.Died, this.labelStyle);
      ++index;
      rowY += rowHeight;
    }
    // The Teams heading leaves one empty row gap. With two players, rowY ends at 99 and the
    // heading goes at 117.
    int teamsY = rowY + rowHeight;
    int teamRowHeight = 28;
    this.labelStyle.fontSize = 10;
    this.labelStyle.normal.textColor = Color.white;
    this.labelStyle.fontStyle = FontStyle.Bold;
    GUI.Label(new Rect(40f, teamsY, labelWidth, teamRowHeight), "Teams", this.labelStyle);
    // Team rows start 23 px below the heading and are 28 px apart. The rank label is drawn 6 px
    // lower to sit level with the 16-pt name.
    int teamRowY = teamsY + (teamRowHeight - 5);
    int teamIndex = 0;
    // There is a row for every team index, including teams with no players, whose counts all show
    // 0.
    foreach (int[] team in this.teamStats) {
      this.labelStyle.fontSize = 10;
      this.labelStyle.fontStyle = FontStyle.Bold;
      this.labelStyle.normal.textColor = Color.white;
      int rankX = 20;
      GUI.Label(new Rect(rankX, teamRowY + 6, 15f, 22f), string.Empty + (teamIndex + 1) + ".", this.labelStyle);
      this.labelStyle.fontSize = 16;
      this.labelStyle.fontStyle = FontStyle.Normal;
      // The team index stored in slot 0 selects both the colour and the name, so it must stay
      // below the length of the Constants tables.
      this.labelStyle.normal.textColor = Constants.cTeamColors[team[0]];
      int nameX = rankX + 20;
      GUI.Label(new Rect(nameX, teamRowY, 220f, 22f), Constants.cTeamNames[team[0]], this.labelStyle);
      int x1 = nameX + 220;
      int x2 = x1 - 40;
      GUI.Label(new Rect(x2 + GUIUtils.DigitOffset(team[1], 10f), teamRowY, 60f, 22f), string.Empty + team[1], this.labelStyle);
      int x3 = x2 + 56;
      GUI.Label(new Rect(x3 + GUIUtils.DigitOffset(team[2], 10f), teamRowY, 60f, 22f), string.Empty + team[2], this.labelStyle);
      // The team score and death columns sit at 341 and 391, closer together than the player
      // columns at 361 and 416.
      int x4 = x3 + 65;
      GUI.Label(new Rect(x4 + GUIUtils.DigitOffset(team[3], 10f), teamRowY, 60f, 22f), string.Empty + team[3], this.labelStyle);
      int x5 = x4 + 50;
      GUI.Label(new Rect(x5 + GUIUtils.DigitOffset(team[4], 10f), teamRowY, 60f, 22f), string.Empty + team[4], this.labelStyle);
      ++teamIndex;
      teamRowY += teamRowHeight;
    }
  }

  /// <summary>
  /// Each team row holds {team index, zombie kills, player kills, score, deaths}; rows are built
  /// for indices 0 through Constants.cMaxTeamNumber inclusive.
  /// </summary>
  private void UpdateStats() {
    // The rows are rebuilt on every call, so the totals never carry over between openings.
    this.teamStats.Clear();
    // If cMaxTeamNumber is 8, this makes nine rows, for indices 0 to 8. Slot 0 keeps each row's
    // team after the rows are sorted.
    for (int index = 0; index < Constants.cMaxTeamNumber + 1; ++index)
      this.teamStats.Add(new int[5] {
        index,
        0,
        0,
        0,
        0
      });
    // Players are added in dictionary order, and the sort below replaces that order.
    this.players.Clear();
    foreach (KeyValuePair<int, EntityPlayer> current in this.gameManager.World.playerEntities.dict) {
      this.players.Add(current.Value);
      // A player's TeamNumber indexes the rows directly, so a number above Constants.cMaxTeamNumber would
      // throw.
      this.teamStats[current.Value.TeamNumber][1] += current.Value.KilledZombies;
      this.teamStats[current.Value.TeamNumber][2] += current.Value.KilledPlayers;
      this.teamStats[current.Value.TeamNumber][3] += current.Value.Score;
      this.teamStats[current.Value.TeamNumber][4] += current.Value.Died;
    }
    // Most zombie kills come first, with higher score breaking ties. List.Sort is not stable, so
    // players equal on both keys may appear in either order.
    this.players.Sort((p1, p2) => {
      int order = Math.Sign(p2.KilledZombies - p1.KilledZombies);
      if (order == 0)
        order = Math.Sign(p2.Score - p1.Score);
      if (order == 0)
        order = Math.Sign(p2.KilledZombies - p1.KilledZombies);
      return order;
    });
    // Teams are sorted the same way on slots 1 and 3, so a row's list position no longer matches
    // its team index.
    this.teamStats.Sort((t1, t2) => {
      int order = Math.Sign(t2[1] - t1[1]);
      if (order == 0)
        order = Math.Sign(t2[3] - t1[3]);
      if (order == 0)
        order = Math.Sign(t2[1] - t1[1]);
      return order;
    });
  }

  public override void OnOpen() {
    // The stats are read only here, so changes made while the window is open appear only after it
    // is reopened.
    this.UpdateStats();
  }
}

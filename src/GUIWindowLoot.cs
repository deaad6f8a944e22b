/*
 * Runs the timed search before a loot container opens. SetTileEntity must supply the container
 * before the window opens, because OnOpen reads it with no null check. OnOpen works out the search
 * time and shows a timer. Update counts the time down each frame and opens the container's grid
 * and the bag when it runs out. Being attacked stops the countdown for good. OnClose detaches the
 * grid, saves the container and unlocks it on the server.
 */
using System;
using UnityEngine;

public class GUIWindowLoot : GUIWindow
{
	public GUIWindowLoot(GameManager _gm) : base(GUIWindowLoot.ID, 0, 0, false)
	{
		this.openTime = 0f;
		this.gameManager = _gm;
	}

	public override void OnOpen()
	{
		this.wasInterrupted = false;
		if (LootContainer.lootList[this.lootContainer.lootListIndex].soundOpen != null)
		{
			this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), LootContainer.lootList[this.lootContainer.lootListIndex].soundOpen);
		}
		// The search time is the container's open time, taken 1.5 times when crouching. For
		// example, 2 s becomes 3 s while crouching.
		this.openTime = ((!this.gameManager.World.GetLocalPlayer().Crouching) ? this.lootContainer.GetOpenTime() : (this.lootContainer.GetOpenTime() * 1.5f));
		// The LootTimer game stat changes that time. A value of 0 removes the wait, and a value of
		// 2 halves it, so 3 s becomes 1.5 s.
		if (GameStats.GetInt(EnumGameStats.LootTimer) == 0)
		{
			this.openTime = 0f;
		}
		else if (GameStats.GetInt(EnumGameStats.LootTimer) == 2)
		{
			this.openTime /= 2f;
		}
		this.timerWindow = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Timer);
		this.isTimerRunning = true;
	}

	public override void OnClose()
	{
		if (LootContainer.lootList[this.lootContainer.lootListIndex].soundClose != null)
		{
			this.gameManager.World.audioManager.PlayOneShot(this.gameManager.World.GetLocalPlayerId(), LootContainer.lootList[this.lootContainer.lootListIndex].soundClose);
		}
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.LootContainer);
		if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
		{
			NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(null, null);
		}
		// The position is read here because the unlock call at the end of this method needs it.
		Vector3i v = this.lootContainer.ToWorldPos();
		this.windowManager.Close(EnumNGUIWindow.Bag.ToString());
		if (this.isTimerRunning)
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
		}
		// A positive time left means the window closed before the search ended. If the search was
		// not interrupted and the container had never been opened before, bTouched is reset so
		// that the container does not count as touched.
		if (this.openTime > 0f && !this.wasInterrupted && !this.lootContainer.bWasTouched)
		{
			this.lootContainer.bTouched = false;
		}
		this.lootContainer.SetModified();
		// Releases the server lock on the container at its world position.
		this.gameManager.TEUnlockServer(v.x, v.y, v.z, this.lootContainer.entityId);
		this.isTimerRunning = false;
	}

	public override void OnGUI(bool _inputActive)
	{
	}

	public override void Update()
	{
		if (this.lootContainer == null)
		{
			return;
		}
		// An attack while the timer runs closes the timer and marks the search as interrupted.
		// Because isTimerRunning becomes false, the container will not open in this window.
		if (this.gameManager.World.GetLocalPlayer() != null && this.gameManager.World.GetLocalPlayer().hasBeenAttackedTime > 0 && this.isTimerRunning)
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
			this.isTimerRunning = false;
			this.wasInterrupted = true;
		}
		if (this.isTimerRunning)
		{
			// A container that was already touched skips the wait, and so does a timer that has
			// run out. In both cases the grid opens right away.
			if (this.lootContainer.bWasTouched || this.openTime <= 0f)
			{
				this.openTime = 0f;
				this.OpenContainer();
				return;
			}
			if (this.timerWindow)
			{
				// The timer's child widgets are looked up once and then reused.
				if (!this.timerSprite)
				{
					this.timerSprite = this.timerWindow.FindChild("Sprite").GetComponent<UISprite>();
				}
				if (!this.timerTitleLabel)
				{
					this.timerTitleLabel = this.timerWindow.FindChild("Title/UILabel").GetComponent<UILabel>();
				}
				if (!this.timerTimeLeftLabel)
				{
					this.timerTimeLeftLabel = this.timerWindow.FindChild("UILabelTimeLeft").GetComponent<UILabel>();
				}
				// The divisor is the whole search time, 1.5x when crouching as in OnOpen.
				this.timerSprite.fillAmount = this.openTime / ((!this.gameManager.World.GetLocalPlayer().Crouching) ? this.lootContainer.GetOpenTime() : (this.lootContainer.GetOpenTime() * 1.5f));
				this.timerTitleLabel.text = this.lootContainerName;
				// Shows the time left rounded to two decimals. For example, 1.23456 is shown as
				// "1.23".
				this.timerTimeLeftLabel.text = Math.Round((decimal)this.openTime, 2).ToString();
			}
			// The countdown is lowered only after drawing, so the first frame shows the full time.
			this.openTime -= Time.deltaTime;
		}
	}

	public TileEntityLootContainer GetTileEntity()
	{
		return this.lootContainer;
	}

	public void SetTileEntity(string _lootContainerName, TileEntityLootContainer _te)
	{
		this.lootContainer = _te;
		this.lootContainerName = _lootContainerName;
	}

	/// <summary>
	/// Shows the loot grid filled from this container and makes sure the bag is open. The timer is
	/// then removed so that Update stops counting.
	/// </summary>
	protected void OpenContainer()
	{
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.LootContainer);
		if (NGUIWindowManager.Instance.NGuiInvGridLootContainer != null && NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
		{
			NGUIWindowManager.Instance.NGuiInvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().SetTileEntityLootContainer(this.lootContainerName, this.lootContainer);
		}
		if (!this.windowManager.IsWindowOpen(EnumNGUIWindow.Bag.ToString()))
		{
			this.windowManager.Open(EnumNGUIWindow.Bag.ToString(), false);
		}
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Timer);
		this.isTimerRunning = false;
	}

	public new static string ID = typeof(GUIWindowLoot).Name;

	private TileEntityLootContainer lootContainer;

	private string lootContainerName;

	private bool isTimerRunning;

	private float openTime;

	private Transform timerWindow;

	private UISprite timerSprite;

	private UILabel timerTitleLabel;

	private UILabel timerTimeLeftLabel;

	private bool wasInterrupted;

	private GameManager gameManager;
}

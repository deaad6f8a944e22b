/*
 * Shows a single tooltip window beside the cursor and fades it in and out. Show resets the window
 * and starts a 0.6 s wait, then a 0.4 s fade-in; Hide starts a 0.2 s fade-out, or cuts off a fade
 * still in progress, and HideNow deactivates at once. Update does the timing, copies Header and
 * Content into the labels, sizes the background to the text and keeps the window on screen.
 */
using System;
using UnityEngine;

public class NGuiWdwInfoPopup : SingletonMonoBehaviour<NGuiWdwInfoPopup>
{
	/// <summary>
	/// Runs from the first Update rather than Awake; the divider's and background's starting alphas
	/// become the caps for later fading.
	/// </summary>
	protected void Init()
	{
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		this.inited = true;
		this.startDividerAlpha = this.uiDivider.alpha;
		this.startBackgroundAlpha = this.uiBackground.alpha;
		this.Reset();
	}

	protected void Update()
	{
		if (!this.inited)
		{
			this.Init();
		}
		// The tooltip is forced shut when no modal window is open or the cursor is over no widget.
		if (this.gameManager != null && !this.gameManager.windowManager.IsModalWindowOpen())
		{
			this.HideNow();
		}
		if (UICamera.hoveredObject == null)
		{
			this.HideNow();
		}
		this.uiHeader.text = this.Header;
		this.uiContent.text = this.Content;
		this.ResizeWindow();
		this.UpdatePosition();
		if (this.increaseAlpha && this.waitTime > 0f && !this.isFadingOut)
		{
			this.waitTime -= Time.deltaTime;
			// While waiting, timeStart keeps moving forward, so the fade-in clock starts only when
			// the wait ends.
			this.timeStart = Time.time;
		}
		else if (this.isFadingIn || this.isFadingOut)
		{
			if (this.isFadingIn && this.increaseAlpha)
			{
				this.alpha = Mathf.Clamp01((Time.time - this.timeStart) / delayBeforeFadingIn);
			}
			else if (this.isFadingOut)
			{
				this.alpha = 1f - Mathf.Clamp01((Time.time - this.timeStart) / delayBeforeFadingOut);
			}
			if (this.isFadingIn || this.isFadingOut)
			{
				this.SetAlpha();
			}
			// Once fully faded out, the window is cleared and deactivated, which also stops Update
			// until Show runs again.
			if (this.isFadingOut && this.alpha <= 0.001f)
			{
				this.isFadingOut = false;
				this.Reset();
				base.transform.gameObject.SetActive(false);
			}
			if (this.isFadingIn && this.alpha >= 1f)
			{
				this.isFadingIn = false;
			}
		}
	}

	public bool CanActivate()
	{
		return this.gameManager != null;
	}

	public void Show(string _header, string _content)
	{
		this.Reset();
		base.transform.gameObject.SetActive(true);
		this.Header = _header;
		this.Content = _content;
		this.waitTime = delayBeforeShowing;
		this.timeStart = Time.time;
		this.isFadingOut = false;
		this.isFadingIn = true;
		this.increaseAlpha = true;
	}

	protected void SetAlpha()
	{
		this.uiHeader.alpha = this.alpha;
		this.uiContent.alpha = this.alpha;
		this.uiBackground.alpha = this.alpha;
		this.uiDivider.alpha = this.alpha;
		// Text fades to full opacity, but the background and divider never go above the alphas
		// they started with.
		if (this.uiBackground.alpha > this.startBackgroundAlpha)
		{
			this.uiBackground.alpha = this.startBackgroundAlpha;
		}
		if (this.uiDivider.alpha > this.startDividerAlpha)
		{
			this.uiDivider.alpha = this.startDividerAlpha;
		}
	}

	protected void Reset()
	{
		this.uiHeader.text = string.Empty;
		this.uiContent.text = string.Empty;
		this.uiHeader.alpha = 0f;
		this.uiContent.alpha = 0f;
		this.uiBackground.alpha = 0f;
		this.uiDivider.alpha = 0f;
	}

	public void Hide()
	{
		this.waitTime = delayBeforeShowing;
		this.timeStart = Time.time;
		// A tooltip still fading in is closed at once, but the fade-out flag is still set
		// afterwards.
		if (this.isFadingIn)
		{
			this.HideNow();
		}
		this.isFadingOut = true;
		this.increaseAlpha = false;
	}

	public void HideNow()
	{
		if (base.transform.gameObject == null)
		{
			return;
		}
		base.transform.gameObject.SetActive(false);
		this.timeStart = Time.time;
		this.isFadingIn = false;
		this.isFadingOut = false;
		this.increaseAlpha = false;
	}

	/// <summary>
	/// The background is 16 pixels larger than the content in each direction and as wide as the
	/// wider of header and content.
	/// </summary>
	protected void ResizeWindow()
	{
		float height = this.uiContent.height + 16;
		float width = this.uiContent.width + 16;
		if (this.uiHeader.width > this.uiContent.width)
		{
			width = this.uiHeader.width + 16;
		}
		this.uiDivider.width = (int)width;
		this.uiBackground.width = (int)width;
		this.uiBackground.height = (int)height;
	}

	protected void UpdatePosition()
	{
		// The window sits 16 pixels right of and below the cursor, in the same centre-relative UI
		// units as the drag root.
		base.transform.localPosition = new Vector3((Input.mousePosition.x - Screen.width / 2 + 16f) * this.GetPixelRatioFactor(), (Input.mousePosition.y - Screen.height / 2 - 16f) * this.GetPixelRatioFactor(), -40f);
		float right = this.uiBackground.width + base.transform.localPosition.x;
		float bottom = base.transform.localPosition.y - this.uiBackground.height;
		// Past the right edge, the window flips to the left of the cursor; past the bottom edge,
		// it moves up by its own height.
		if (right > Screen.width / 2)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x - this.uiBackground.width * base.transform.localScale.y, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (bottom < -(Screen.height / 2))
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + this.uiBackground.height * base.transform.localScale.y, base.transform.localPosition.z);
		}
		if (this.uiBackground.alpha == 0f)
		{
			// While the background is invisible, the window is parked far off screen.
			base.transform.localPosition = new Vector3(0f, -9000f, 0f);
		}
	}

	public float GetPixelRatioFactor()
	{
		// Cached like the drag root's factor, but per instance and read from this popup's own
		// uiRoot.
		if (this.pixelSizeAdjustment == 0f || Screen.height != this.prevScreenHeight)
		{
			this.pixelSizeAdjustment = this.uiRoot.pixelSizeAdjustment;
			this.prevScreenHeight = Screen.height;
		}
		return this.pixelSizeAdjustment;
	}

	private const float delayBeforeShowing = 0.6f;

	private const float delayBeforeFadingIn = 0.4f;

	private const float delayBeforeFadingOut = 0.2f;

	public UILabel uiHeader;

	public UILabel uiContent;

	public UISprite uiBackground;

	public UISprite uiDivider;

	public string Header;

	public string Content;

	public UIRoot uiRoot;

	private float pixelSizeAdjustment;

	private int prevScreenHeight;

	private bool inited;

	private bool isFadingIn;

	private bool isFadingOut;

	private bool increaseAlpha;

	private float waitTime;

	private float startBackgroundAlpha;

	private float startDividerAlpha;

	private float timeStart;

	private float alpha;

	private GameManager gameManager;
}

/*
 * Shows the chat log and sends chat input. New lines make the log fully visible and scroll it to
 * the bottom. When the full chat is hidden, the text fades out about five seconds after the last
 * line. ShowAll and HideAllButText switch between the full chat with input and a view with only
 * the text, which fades.
 */
using UnityEngine;

public class NGuiWindowChat : MonoBehaviour
{
	public void Awake()
	{
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		// The log keeps 50 paragraphs.
		this.chatOutput.paragraphHistory = 50;
		this.isShowingAll = false;
	}

	public void AddLine(string _playerName, string _message)
	{
		// Lines with a player name show as "name: message". Lines without a name show the message
		// alone, with a different colour tag. Newlines are replaced so that each entry stays on
		// one line.
		if (_playerName.Length > 0)
		{
			_playerName += ": ";
			this.chatOutput.Add(string.Format("[ffffff]{0}[-] [ffffff]{1}[-]", _playerName, _message.Replace('\n', ' ')));
			this.lineCount++;
		}
		else
		{
			this.chatOutput.Add(string.Format("[ffffaa]{0}[-]", _message.Replace('\n', ' ')));
			this.lineCount++;
		}
		// Each new line scrolls to the bottom, makes the text fully opaque again and restarts the
		// fade delay.
		this.chatOutputScrollbar.GetComponent<UIScrollBar>().scrollValue = 1f;
		this.chatOutputLabel.color = Color.white;
		this.chatOutputLabel.lineWidth = 630;
		this.fadeTimer = this.fadeDelay;
	}

	public void LateUpdate()
	{
		if (!this.isShowingAll)
		{
			UIScrollBar component = this.chatOutputScrollbar.GetComponent<UIScrollBar>();
			if (component.scrollValue < 1f)
			{
				// Moves half the remaining distance to the bottom each frame.
				component.scrollValue = Mathf.Lerp(component.scrollValue, 1f, 0.5f);
			}
			if (this.fadeTimer <= 0f && this.chatOutputLabel.color.a > 0f)
			{
				// This steps alpha toward itself minus 0.1 at a rate of 0.1, which lowers it by
				// 0.01 each frame. Going from 1 to 0 takes about 100 frames.
				this.chatOutputLabel.color = new Color(this.chatOutputLabel.color.r, this.chatOutputLabel.color.g, this.chatOutputLabel.color.b, Mathf.Lerp(this.chatOutputLabel.color.a, (this.chatOutputLabel.color.a <= 0f) ? 0f : (this.chatOutputLabel.color.a - 0.1f), 0.1f));
			}
			this.fadeTimer -= Time.deltaTime;
		}
	}

	public void OnChatInput()
	{
		string value = UIInput.current.value;
		// An empty input or a single space sends nothing, but the chat window still closes.
		if (value.Length > 0 && value != " ")
		{
			// The message is sent with -1 as its target and the local player's name.
			this.gameManager.SendChatMessage(value.Replace('\n', ' '), -1, this.gameManager.World.GetLocalPlayer().EntityName);
		}
		this.gameManager.windowManager.Close(GUIWindowChat.ID);
	}

	public void ShowAll()
	{
		this.chatInput.gameObject.SetActive(true);
		this.chatInput.defaultText = string.Empty;
		this.chatInput.text = string.Empty;
		this.chatInput.label.text = string.Empty;
		this.chatOutputLabel.color = Color.white;
		this.chatChannel.gameObject.SetActive(true);
		this.chatOutputBG.gameObject.SetActive(true);
		this.chatOutputScrollbar.gameObject.SetActive(true);
		// Stops the fade and the auto scroll while the full chat is shown.
		this.isShowingAll = true;
	}

	public void HideAllButText()
	{
		this.chatChannel.gameObject.SetActive(false);
		this.chatOutputBG.gameObject.SetActive(false);
		this.chatOutputScrollbar.gameObject.SetActive(false);
		this.chatInput.gameObject.SetActive(false);
		this.isShowingAll = false;
		// The text fades again after the full delay, counted from the moment it is hidden.
		this.fadeTimer = this.fadeDelay;
	}

	public UITextList chatOutput;

	public UIInput chatInput;

	public UILabel chatOutputLabel;

	public GameManager gameManager;

	private bool isShowingAll;

	private float fadeTimer;

	private float fadeDelay = 5f;

	private int lineCount;

	public Transform chatOutputBG;

	public Transform chatChannel;

	public Transform chatOutputScrollbar;
}

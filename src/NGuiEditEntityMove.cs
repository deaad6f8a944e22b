/*
 * Lets a checkbox nudge the entity open in the entity edit window. Checking it takes that entity
 * and sets its edit-move flag; each frame, while it is held, keys add offsets to its
 * entityEditMove. Unchecking it or disabling this component clears the flag and releases the
 * entity.
 */
using System;
using UnityEngine;

public class NGuiEditEntityMove : MonoBehaviour
{
	protected void Awake()
	{
		this.gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		this.myCheckbox = base.GetComponent<UICheckbox>();
	}

	protected void OnDisable()
	{
		this.myCheckbox.isChecked = false;
		if (this.entity != null)
		{
			this.entity.bEntityEditMove = false;
			this.entity = null;
		}
	}

	protected void OnClick()
	{
		if (this.myCheckbox.isChecked)
		{
			// Assumes the entity edit window exists and has an entity; unchecking uses the entity
			// stored here.
			this.entity = this.gameManager.windowManager.GetWindow<NGuiWdwEntityEdit>(EnumNGUIWindow.EditEntity.ToString()).getEntity();
			this.entity.bEntityEditMove = true;
		}
		else
		{
			this.entity.bEntityEditMove = false;
			this.entity = null;
		}
	}

	protected void Update()
	{
		if (this.entity != null)
		{
			// The step is added once per frame and is not scaled by frame time: 0.025 normally,
			// 0.25 with Shift.
			float step = 0.025f;
			if (Input.GetKey(KeyCode.LeftShift))
			{
				step = 0.25f;
			}
			// W/S move along the entity's forward, A/D along its right, and Space/C along world up
			// and down.
			if (Input.GetKey(KeyCode.W))
			{
				this.entity.entityEditMove += this.entity.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.S))
			{
				this.entity.entityEditMove -= this.entity.transform.forward * step;
			}
			if (Input.GetKey(KeyCode.A))
			{
				this.entity.entityEditMove -= this.entity.transform.right * step;
			}
			if (Input.GetKey(KeyCode.D))
			{
				this.entity.entityEditMove += this.entity.transform.right * step;
			}
			if (Input.GetKey(KeyCode.Space))
			{
				this.entity.entityEditMove.y = this.entity.entityEditMove.y + step;
			}
			if (Input.GetKey(KeyCode.C))
			{
				this.entity.entityEditMove.y = this.entity.entityEditMove.y - step;
			}
		}
	}

	private GameManager gameManager;

	private Entity entity;

	private UICheckbox myCheckbox;
}

/*
 * Edits one entity's yaw and health through the EditEntity NGUI window, and can delete the entity.
 * The constructor finds the sliders, labels and buttons in that window once, wiring the sliders to
 * OnYawChanged and OnHealthChanged and both buttons to NGuiButtonOnClick. SetEntity must be called
 * before the window opens: it places the sliders from the entity, and OnOpen and the slider
 * handlers read that entity.
 */
using UnityEngine;

 
public class NGuiWdwEntityEdit : GUIWindowNGUI, INGuiButtonOnClick
{

	
	private Entity entity;
	
	private UISlider yawSlider;
	
	private UISlider healthSlider;

	private UILabel yawLabel;
	
	private UILabel healthLabel;
	
	private Transform deleteButton;
	
	private Transform closeButton;
	
	public NGuiWdwEntityEdit() : base(EnumNGUIWindow.EditEntity)
	{
		yawSlider = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("sldYaw").GetComponent<UISlider>();
		EventDelegate.Add(yawSlider.onChange, OnYawChanged);
		yawLabel = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("lblYawDegree").GetComponent<UILabel>();
		healthSlider = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("sldHealth").GetComponent<UISlider>();
		EventDelegate.Add(healthSlider.onChange, OnHealthChanged);
		healthLabel = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("lblHealthValue").GetComponent<UILabel>();
		deleteButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("btnDeleteEntity");
		this.deleteButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		closeButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("btnClose");
		this.closeButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
	}
	
	public void SetEntity(Entity _e)
	{
		entity = _e;
		// Yaw in degrees maps onto the slider's 0 to 1 range; for example, 90 degrees gives 0.25.
		yawSlider.sliderValue = entity.rotation.y / 360f;
		if (entity is EntityAlive)
		{
			EntityAlive entityAlive = (EntityAlive)_e;
			// One slider step per health point from 0 to the maximum, so the slider snaps to whole
			// values; entities that are not EntityAlive get no steps and show 0 health.
			healthSlider.numberOfSteps = entityAlive.GetMaxHealth() + 1;
			// For example, health 30 of a maximum 120 places the slider at 0.25.
			healthSlider.sliderValue = (float)entityAlive.Health / entityAlive.GetMaxHealth();
		}
		else
		{
			healthSlider.sliderValue = 0f;
			healthSlider.numberOfSteps = 0;
		}
		UpdateYawLabel();
		UpdateHealthLabel();
	}
	
	public Entity getEntity()
	{
		return entity;
	}
	
	private void UpdateYawLabel()
	{
		// Yaw is shown with one decimal, so 90 appears as 90.0.
		yawLabel.text = string.Format("{0:F1}", entity.rotation.y);
	}
	
	private void UpdateHealthLabel()
	{
		int health = 0;
		if (entity is EntityAlive)
		{
			health = ((EntityAlive)entity).Health;
		}
		healthLabel.text = string.Format("{0}", health);
	}
   
    public override void OnOpen()
    {
        base.OnOpen();
        NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity).Find("lblEntityName").GetComponent<UILabel>().text = entity.name;
    }
	
	public void OnYawChanged()
	{
		// A slider value of 0.5 sets the yaw to 180 degrees, keeping the x and z rotation.
		float value = UIProgressBar.current.value;
		entity.SetRotation(new Vector3(entity.rotation.x, 360f * value, entity.rotation.z));
		UpdateYawLabel();
	}
	
	public void OnHealthChanged()
	{
		// With a maximum of 120, a slider value of 0.5 gives 60. The product goes through
		// GUIUtils.AtLeast with 1 before it is truncated to int. Entities that are not EntityAlive
		// are left unchanged.
		float value = UIProgressBar.current.value;
		if (entity is EntityAlive)
		{
			((EntityAlive)entity).Health = (int)GUIUtils.AtLeast(value * ((EntityAlive)entity).GetMaxHealth(), 1f);
			UpdateHealthLabel();
		}
	}
   
    public void NGuiButtonOnClick(Transform _t)
    {
        // Buttons are told apart by comparing the clicked transform with the ones found in the
        // constructor. Any other transform is ignored.
        if (_t == closeButton)
        {
            windowManager.Close(this);
            return;
        }
        if (_t == deleteButton)
        {
            // The entity is marked for unloading first, then living entities also take
            // int.MaxValue damage, before the window closes.
            entity.MarkToUnload();
            if (entity is EntityAlive)
            {
                ((EntityAlive)entity).DamageEntity(int.MaxValue);
            }
            windowManager.Close(this);
            return;
        }
    }
	
	
	
}

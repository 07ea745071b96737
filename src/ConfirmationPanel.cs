/*
 * A modal confirm/cancel dialog. Init sets localized texts and the callbacks; each button runs its
 * callback if one is set and then destroys the panel. isPresent reports whether any panel exists
 * in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPanel : MonoBehaviour 
{
	public bool backKeyIsCancel;
	public Text textConfirm;
	public Text textCancel;
	public Text textDescription;

	private Action actionOnConfirm;
	private Action actionOnCancel;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		// The Escape key acts as cancel or confirm depending on backKeyIsCancel, and closes the
		// panel the same way the buttons do.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (backKeyIsCancel)
				OnCancel();
			else
				OnConfirm();
		}
	}

	public void Init(string description, string confirm, string cancel = "cancel", Action onConfirm = null, Action onCancel = null)
	{
		actionOnCancel = onCancel;
		actionOnConfirm = onConfirm;
		textDescription.text = description.GetLocalizedString();
		textConfirm.text = confirm.GetLocalizedString();
		textCancel.text = cancel.GetLocalizedString();
	}

	public void OnConfirm()
	{
		if(actionOnConfirm != null)
	    	actionOnConfirm();
		Destroy(gameObject);
	}
	
	public void OnCancel()
	{
		if(actionOnCancel != null)
			actionOnCancel();
		Destroy(gameObject);
	}

	//--Static
	public static bool isPresent
	{
		get
		{
			return FindObjectOfType<ConfirmationPanel>() != null;
		}
	}

}

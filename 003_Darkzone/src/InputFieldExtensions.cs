using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class InputFieldExtensions
{
	/// <summary>
	/// Calls submit with the text when editing ends by the submit key (Return or keypad Enter); an
	/// edit that ends by leaving the field submits nothing.
	/// </summary>
	public static void AddEndEditSubmit(this InputField inputField, UnityAction<string> submit)
	{
		inputField.onEndEdit.AddListener(text =>
		{
			if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
			{
				submit(text);
			}
		});
	}
}

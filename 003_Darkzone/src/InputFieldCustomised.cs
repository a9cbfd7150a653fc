using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An input field that checks its own text: its length (a maximum of 0 is no limit), and, as its
/// content type says, whole numbers of zero or more or an email address. For a name that must be
/// unique and permitted, the panel runs the server check when editing ends and hands the answer to
/// OnEndEditTaskReturn; until an answer comes, IsUnique and IsPermitted hold the last one.
/// </summary>
public class InputFieldCustomised : InputField
{
	public enum ContentType
	{
		Standard,
		IntegerNumber,
		EmailAddress
	}

	private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

	public ContentType contentType;
	public int minimumLength = 1;
	public int maximumLength;
	public GameObject checkingIndicator;

	private bool exists;
	private bool filtered;
	private bool checking;

	public bool Validate()
	{
		string value = text.Trim();
		if (value.Length < minimumLength || (maximumLength > 0 && value.Length > maximumLength))
		{
			return false;
		}
		switch (contentType)
		{
			case ContentType.IntegerNumber:
				int number;
				return int.TryParse(value, out number) && number >= 0;
			case ContentType.EmailAddress:
				return EmailPattern.IsMatch(value);
		}
		return true;
	}

	public bool IsUnique()
	{
		return !exists;
	}

	public bool IsPermitted()
	{
		return !filtered;
	}

	public void OnEndEditTaskStart()
	{
		SetChecking(true);
	}

	public void OnEndEditTaskReturn(bool exists, bool filtered)
	{
		this.exists = exists;
		this.filtered = filtered;
		SetChecking(false);
	}

	private void SetChecking(bool checking)
	{
		this.checking = checking;
		if (checkingIndicator != null)
		{
			checkingIndicator.SetActive(checking);
		}
	}
}

/*
 * Base for social notifications: the constructor reads the alliance uid, name and icon and the
 * player uid and name that every social subclass shares.
 */
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;

public class SocialNotification : BaseNotification {
	public long allianceUid;
	public string allianceName;
	public long allianceIcon;
	public long playerUid;
	public string playerName;

	/// <summary>
	/// Runs before each subclass constructor body, so subclasses can already read these fields.
	/// </summary>
	public SocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		:base(notification)
	{
		this.allianceUid = this.ParseLong("alliance_uid");
		this.allianceName = this.ParseString("alliance_name");
		this.allianceIcon = this.ParseLong("alliance_icon");
		this.playerUid = this.ParseLong("player_uid");
		this.playerName = this.ParseString("player_name");
	}

	/// <summary>
	/// Sealed so no subclass can change the Social type.
	/// </summary>
	public sealed override NotificationType NotificationType {
		get { return NotificationType.Social; }
	}
}

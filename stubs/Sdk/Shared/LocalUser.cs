// Stand-in for the signed-in account of the sign-in services (Facebook, Steam, Google Play, Social,
// Amazon): the local user named by the setting SDK_LOCAL_USER ("id:name"); unset means not signed in.
using System;

namespace Sdk
{
	internal sealed class LocalUser
	{
		public const string Setting = "SDK_LOCAL_USER";

		public readonly string Id;
		public readonly string Name;

		private LocalUser(string id, string name)
		{
			Id = id;
			Name = name;
		}

		/// <summary>Read at each call, so a test may change the setting between sign-ins.</summary>
		public static LocalUser Current
		{
			get
			{
				string value = Environment.GetEnvironmentVariable(Setting);
				if (string.IsNullOrWhiteSpace(value))
				{
					return null;
				}
				int colon = value.IndexOf(':');
				string id = (colon < 0 ? value : value.Substring(0, colon)).Trim();
				string name = colon < 0 ? id : value.Substring(colon + 1).Trim();
				return id.Length == 0 ? null : new LocalUser(id, name);
			}
		}
	}
}

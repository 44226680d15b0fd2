// Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser (the platform's signed-in player).
// The game only hands Social.localUser on to the cloud save; here it is a blank local user.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : SocialPlatforms.ILocalUser
		{
		}

		public static readonly SocialPlatforms.ILocalUser localUser = new LocalUser();
	}
}

// Stand-in for Unity's UnityEngine.SocialPlatforms namespace: DataManager imports it but calls
// nothing in it; a namespace needs one type to exist, so it holds Unity's UserScope.
namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
}

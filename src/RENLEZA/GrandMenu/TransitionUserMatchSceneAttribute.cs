/*
 * Transition fixed to GameScene.FriendlyMatch, carrying a match type; with no AttributeUsage of
 * its own it takes TransitionAttribute's single-use field rule.
 */
namespace RENLEZA.GrandMenu
{
	/// <summary>
	/// UserMatch用のGameScene遷移Attribute.
	/// </summary>
	internal class TransitionUserMatchSceneAttribute : TransitionAttribute
	{
		public UserMatch.UserMatchType MatchType {
			get;
			private set;
		}

		public TransitionUserMatchSceneAttribute( UserMatch.UserMatchType matchType ) : base(global::GameScene.FriendlyMatch)
		{
			this.MatchType = matchType;
		}
	}
}

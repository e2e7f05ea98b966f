using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SceneTests
	{
		[Fact]
		public void GameSceneLabelsNameTheirScenes()
		{
			Assert.Equal("TitleScene", GameScene.Title.GetLabel());
			Assert.Equal("SignUpScene", GameScene.TeamChange.GetLabel());
			Assert.Null(GameScene.MenuKind.GetLabel());
		}
	}
}

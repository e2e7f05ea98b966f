using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The account transfer: a new device takes user 1 over with its transfer id and password, and Coach registers a transfer anew.</summary>
	public class AccountTests : System.IDisposable
	{
		public void Dispose() { Game.ExitGame(); }

		static GameStateManager Game { get { return Singleton<GameStateManager>.Instance; } }

		const string Input = "m_inputPwAndIdPrefab(Clone)";

		/// <summary>Types into a field of the transfer input, whose change reaches the input's handler as the field's wiring would.</summary>
		static void Type(string handler, string field, string text)
		{
			Play.Tap(Input, handler, Input + "/" + field);
			Play.Tap(Input + "/" + field, "OnInput", text);
			Play.Tap(Input, handler, Input + "/" + field);
		}

		[Fact]
		public void ANewDeviceTakesCoachOverWithTheTransferIdAndPasswordAndReachesTheTopScreen()
		{
			Play.Start(-1);
			Play.Tap("SceneState", "GameStart");
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Play.Tap("SceneState", "OnClickTransferButton");
			Type("OnInputIdChange", "idInput", "1000000001");
			Type("OnInputPwChange", "pwInput", "coachpassword");
			Assert.True(GameObject.Find(Input + "/decisionButtonParent/decisionButton").activeSelf);
			string screen = Play.Tap(Input, "OnDecision");
			Assert.Contains("m_SimpleText: " + DataBase.TextResources.Change("CHANGE_DEVICE_HK_SUCCESS"), screen);
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			Assert.Equal("TopScene", Application.loadedLevelName);
			Assert.Equal(1, NetworkManager.Instance.UserId);
			Assert.Equal("Coach", Game.User.Value.nickname);

			// The transfer is spent; Coach registers one anew, and its ten-character id is the one the input takes.
			var register = new GameObject("PasswordInput").AddComponent<PasswordInput>();
			Player.Settle();
			Play.Tap("SimpleDialogManager(Clone)", "OnClickRight");
			var field = new GameObject("password").AddComponent<UIInput>();
			field.value = "coachpassword";
			register.OnInputChange(field.gameObject);
			register.OnDecision();
			Player.Settle();
			Assert.Contains("m_SimpleText: Transfer ID: 1000000001 Password: coachpassword", Player.Screen());
		}
	}
}

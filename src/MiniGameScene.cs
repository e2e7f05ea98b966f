/*
 * Hosts the training mini-game layers and runs one of them. Initial hides every layer, shows a
 * fade and loading screen, and starts a coroutine that activates the shoot layer and waits for its
 * own InitialTraining coroutine. It then fades back in and sets the init flag. FixedUpdate, Update
 * and LateUpdate forward their frame times to the active layer only after that flag is set, so a
 * layer never updates while it is still loading. Initial must be called before
 * GetSelectedUserPlayerId, which reads through the stored scene.
 */
using System.Collections;
using UnityEngine;

public class MiniGameScene : MonoBehaviour
{
    private const int TRAINING_LAYER_SHOOT = 0;
    private const int TRAINING_LAYER_DRIBBLE = 1;

    /// <summary>
    /// Indexed by the TRAINING_LAYER_ constants; Initial only ever selects the shoot entry.
    /// </summary>
    [SerializeField] private Training.MiniGameBase[] mTrainingLayerLists;

    private Training.TrainingScene mTrainingScene;
    private TrainingGym mTrainingGym;
    private Training.MiniGameBase mCurrentTrainingLayer;

    private bool mIsFinishInitial;
    private int mCurrentLayerIndex;

    public bool HasFinishedInitial { get { return mIsFinishInitial; } }

    #region package method

    public void Initial(Training.TrainingScene trainingScene)
    {
        Singleton<FadeManager>.Instance.FadeOut(0.0f, null);
        LoadingManager.Instance.SceneChangeLoadingDraw();

        mCurrentLayerIndex = -1;

        // The first scene passed in is kept, and later calls do not replace it.
        if (mTrainingScene == null)
            mTrainingScene = trainingScene;

        // Every layer is deactivated so that only the one ChangeLayer picks ends up active.
        for (int i = 0; i < mTrainingLayerLists.Length; i++)
        {
            mTrainingLayerLists[i].gameObject.SetActive(false);
        }

        mCurrentLayerIndex = TRAINING_LAYER_SHOOT;
        StartCoroutine(Initial());
    }

    private IEnumerator Initial()
    {
        // Cleared first so the three update loops skip the layer while it is loading.
        mIsFinishInitial = false;

        ChangeLayer(mCurrentLayerIndex);
        // Waits for the layer's own loading coroutine before the short pause and the fade-in.
        yield return StartCoroutine(mCurrentTrainingLayer.InitialTraining(mTrainingScene));
        yield return new WaitForSeconds(0.2f);

        Singleton<FadeManager>.Instance.FadeIn(0.7f, null);
        LoadingManager.Instance.DestroyObj();

        mIsFinishInitial = true;
        yield return true;
    }

    #endregion package method

    #region mono method

    private void FixedUpdate()
    {
        float fixedDeltaTime = Time.fixedDeltaTime;

        // All three update loops share this guard and the null-layer check below.
        if (!mIsFinishInitial)
            return;

        if (mCurrentTrainingLayer == null)
            return;

        mCurrentTrainingLayer.FixedUpdateTraining(fixedDeltaTime);
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;

        if (!mIsFinishInitial)
            return;

        if (mCurrentTrainingLayer == null)
            return;

        mCurrentTrainingLayer.UpdateTraining(deltaTime);
    }

    private void LateUpdate()
    {
        float deltaTime = Time.deltaTime;

        if (!mIsFinishInitial)
            return;

        if (mCurrentTrainingLayer == null)
            return;

        mCurrentTrainingLayer.LateUpdateTraining(deltaTime);
    }

    public int GetSelectedUserPlayerId()
    {
        // Depends on Initial having stored the training scene; before that, mTrainingScene is
        // null.
        return mTrainingScene.Personal.SelectedPlayer.user_player_id;
    }

    public Training.TrainingScene GetTrainingScene()
    {
        return mTrainingScene;
    }

    #endregion mono method

    #region private method

    private void ChangeLayer(int index)
    {
        // The index is not range-checked; it must be a valid position in mTrainingLayerLists.
        mCurrentTrainingLayer = mTrainingLayerLists[index];
        mCurrentTrainingLayer.gameObject.SetActive(true);
    }

    #endregion private method
}

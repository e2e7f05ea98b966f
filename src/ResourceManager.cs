/*
 * Loads game assets from Resources folders by fixed or numbered paths, through a single lazily
 * created instance. Prefab loaders return a new instantiated copy placed in the scene, while
 * texture and animation-clip loaders return the loaded asset itself. Numbered paths use zero
 * padding to two digits where the format has D2.
 */
using UnityEngine;

public class ResourceManager
{
    private static ResourceManager mInstance = null;

    public static ResourceManager Instance
    {
        get
        {
            // The instance is created on first access and reused afterwards.
            if (mInstance == null)
            {
                mInstance = new ResourceManager();
            }
            return mInstance;
        }
    }
    
    public GameObject LoadStadium(int stadiumId)
    {
        // D2 pads to at least two digits: stadium 3 loads "Stadium/stadium_03", and 12 loads
        // "Stadium/stadium_12".
        string path = string.Format("Stadium/stadium_{0:D2}", stadiumId);
        return LoadPrefab(path);
    }

    public GameObject LoadTrainingGym(int gymId)
    {
        string path = string.Format("TrainingGym/trainingGym_{0:D2}", gymId);
        return LoadPrefab(path);
    }

    public GameObject LoadDraftStadium()
    {
         string path = "Draft/Stadium/DraftStadium";
        return LoadPrefab(path);
    }

    public GameObject LoadBallShadow()
    {
        string path = "Ball/ballShadow";
        return LoadPrefab(path);
    }

    public Texture2D LoadTrainingUniform()
    {
        string path = "TrainingUniform/uni_bibs";
        return LoadTexture(path);
    }

    public Texture2D LoadCourtForPv()
    {
        string path = "Stadium/court_pv";
        return LoadTexture(path);
    }

    public Texture2D LoadDraftMonitor(int index)
    {
        string path = string.Format("Draft/Textures/monitor_{0:D2}", index);
        return LoadTexture(path);
    }

    public Texture2D LoadDraftRarityMonitor(int rarity)
    {
        string path = string.Format("Draft/Textures/draft_rarity_bg{0:D2}", rarity);
        return LoadTexture(path);
    }

    public Texture2D LoadDraftScroll(int index)
    {
        string path = string.Format("Draft/Textures/bg_scroll_draft_{0:D2}", index);
        return LoadTexture(path);
    }

    public AnimationClip LoadDraftProductionClip(int index)
    {
        // There is no padding here: index 3 gives "Draft/ProductionClip/camera_3".
        string path = string.Format("Draft/ProductionClip/camera_{0}", index);
        return LoadAnimationClip(path);
    }

    /// <summary>
    /// Takes a full Resources path from the caller instead of building one.
    /// </summary>
    public AnimationClip LoadProductionChampionsWinClip(string path)
    {
        return LoadAnimationClip(path);
    }

    public Texture2D LoadProductionMonitor(string path)
    {
        return LoadTexture(path);
    }

    public AnimationClip LoadBreakthroughProductionClip(int index)
    {
        string path = string.Format("BreakthroughScene/ProductionClip/camera_{0}", index);
        return LoadAnimationClip(path);
    }

    public GameObject LoadBasketBall()
    {
        string path = "Ball/ball_01";
        return LoadPrefab(path);
    }

    /// <summary>
    /// With index 1, this loads the same path as the parameterless overload.
    /// </summary>
    public GameObject LoadBasketBall(int index)
    {
        string path = string.Format("Ball/ball_{0:D2}", index);
        return LoadPrefab(path);
    }

    public GameObject LoadChampionsTrophy()
    {
        string path = "Trophy/trophy";
        return LoadPrefab(path);
    }

    private GameObject LoadPrefab(string path)
    {
        var prefab = Resources.Load(path) as GameObject;
        // The caller receives and owns the scene copy, not the prefab asset, so each call creates
        // another object.
        var instantiated = Object.Instantiate(prefab) as GameObject;
        prefab = null;
        // The local reference is cleared before UnloadUnusedAssets, which lets it release assets
        // that are no longer referenced. This runs on every prefab load.
        Resources.UnloadUnusedAssets();
        return instantiated;
    }

    private Texture2D LoadTexture(string path)
    {
        // The as-cast yields null when nothing is found at the path or the asset is of another
        // type.
        return Resources.Load(path) as Texture2D;
    }

    private AnimationClip LoadAnimationClip(string path)
    {
        return Resources.Load(path) as AnimationClip;
    }
}

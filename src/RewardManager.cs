/*
 * Lists the available rewards, each a type with a prefab and description, looked up by type. Also
 * keeps one optional forced reward persisted through EncryptedPlayerPrefs under the key
 * ForcedReward. Awake loads it, and SaveForcedReward and ForcedRewardUsed write it back
 * immediately.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour 
{
    [System.Serializable]
    public class Reward
    {
        public enum Type
        {
            /// <summary>
            /// None is -1, outside the real types, which run from 0; Count equals 4, the number of
            /// members between them.
            /// </summary>
            None = -1,
            ExtraLives1,
            ExtraLives2,
            ExtraLives3,
            Velocity, 
            Count,
        }
        public Type MyType;
        public GameObject Prefab;
        public string Description;
    }
    [SerializeField] private Reward[] RewardIconTable;

    public Reward.Type ForcedReward { get; private set; }
    public bool HasForcedReward { get { return this.ForcedReward != Reward.Type.None; } }

    #region Interface
    /// <summary>
    /// Linear search returning the first entry with that type, or null if none has it; later
    /// duplicates are never returned.
    /// </summary>
    public Reward GetRewardIconByType(Reward.Type type)
    {
        foreach (Reward reward in RewardIconTable)
        {
            if (type == reward.MyType)
            {
                return reward;
            }
        }
        return null;
    }
    #endregion

    #region MonoBehaviour
    public void Awake()
    {
        // An unset key yields None, meaning no forced reward.
        this.ForcedReward = (Reward.Type)EncryptedPlayerPrefs.GetInt("ForcedReward", (int)Reward.Type.None);
    }
    #endregion

    public void SaveForcedReward(Reward.Type t)
    {
        this.ForcedReward = t;

        EncryptedPlayerPrefs.SetInt("ForcedReward", (int)this.ForcedReward);
    }

    public void ForcedRewardUsed()
    {
        this.ForcedReward = Reward.Type.None;

        EncryptedPlayerPrefs.SetInt("ForcedReward", (int)this.ForcedReward);
    }
}

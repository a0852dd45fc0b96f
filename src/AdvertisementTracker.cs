/*
 * Decides which advertisement, if any, to show after a round. Callers decrement a counter each
 * round, and once it reaches zero CalculateAdvertisement returns "rewardedVideo" or "video",
 * unless the no-ads purchase flag is set. Declining a reward raises the chance that the next ad is
 * forced, while showing a forced video lowers it. Both of these also reroll the counter.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdvertisementTracker : MonoBehaviour
{
	[SerializeField]
	private int ForcedMinimum = 2;

	[SerializeField]
	private int ForcedMaximum = 4;

	[SerializeField]
	private int RewardMinimum = 3;

	[SerializeField]
	private int RewardMaximum = 5;

	private int AdvertisementCounter;

	private float RewardToForcedPercentage;

	private bool NoAdvertisementIAPBought;

	private bool ItIsReward = true;

	public void SetNoAdvertisementIAPBought(bool noAdvertisementIAPBought)
	{
		NoAdvertisementIAPBought = noAdvertisementIAPBought;
	}

	public bool HasNoAdvertisementIAPBought()
	{
		return NoAdvertisementIAPBought;
	}

	public void Start()
	{
		ItIsReward = true;

		// Integer Random.Range excludes its maximum, so with the defaults the counter starts at 3
		// or 4.
		AdvertisementCounter = UnityEngine.Random.Range(RewardMinimum, RewardMaximum);
	}

	public void SaidNo()
	{
		RewardToForcedPercentage = UnityEngine.Mathf.Min(1.0f, RewardToForcedPercentage + 0.2f);

		CheckIfNextIsReward();
	}

	public void Decrement()
	{
		AdvertisementCounter--;
	}

	public void AddShown(string name)
	{
		if (name == "video")
		{
			RewardToForcedPercentage = UnityEngine.Mathf.Max(0.0f, RewardToForcedPercentage - 0.1f);
		}

		CheckIfNextIsReward();
	}

	public string CalculateAdvertisement()
	{
		if (!NoAdvertisementIAPBought && AdvertisementCounter <= 0)
		{
			if (ItIsReward)
			{
				return "rewardedVideo";
			}

			return "video";
		}

		return string.Empty;
	}

	private void CheckIfNextIsReward()
	{
		// Random.value lies in [0, 1], so after one refusal (0.2) about one draw in five makes the
		// next ad forced.
		ItIsReward = UnityEngine.Random.value >= RewardToForcedPercentage;

		if (ItIsReward)
		{
			AdvertisementCounter = UnityEngine.Random.Range(RewardMinimum, RewardMaximum);
		}
		else
		{
			AdvertisementCounter = UnityEngine.Random.Range(ForcedMinimum, ForcedMaximum);
		}
	}
}

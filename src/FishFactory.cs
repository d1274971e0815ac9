using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds fish profiles, their in-game entities and their menu visuals.
/// </summary>
public static class FishFactory
{
    /// <summary>
    /// The scale a friend's catch reports is the fish's factor; the visual scale stays normal.
    /// </summary>
    public static FishProfile CreateFishProfile(FishConfig config, float scale)
    {
        return new FishProfile(config, scale, 1.0f, new Timer(0));
    }

    /// <summary>
    /// The image prefab named after the fish id, else the placeholder, else a blank image, so the
    /// result always has an Image and a RectTransform.
    /// </summary>
    public static GameObject CreateMenuFishVisual(FishConfig config)
    {
        GameObject visual = ImageHelper.CreateImage(config.Id, ImageHelper.FailMode.useDefault);
        if (visual == null)
        {
            visual = new GameObject(config.Id);
            visual.AddComponent<Image>();
        }
        return visual;
    }

    public static FishEntity CreateFish(FishProfile profile)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(typeof(FishEntity).ToString())) as GameObject;
        return go.GetComponent<FishEntity>().Setup(profile);
    }

    /// <summary>
    /// A fish factor runs from 0 to 1 and splits into five equal rating bands, D lowest and S
    /// highest: 0.1 is D, 0.85 is S. Factors above 1 stay S; negative ones have no rating.
    /// </summary>
    public static class FishGeneration
    {
        private const int RATING_COUNT = 5;
        private const float BAND = 1.0f / RATING_COUNT;

        public static Rating ComputeRatingFromFactor(float factor)
        {
            if (factor < 0.0f)
            {
                return Rating.None;
            }

            return (Rating)Mathf.Min(Mathf.FloorToInt(factor * RATING_COUNT), RATING_COUNT - 1);
        }

        /// <summary>
        /// A random factor inside the rating's band; any factor for Rating.None.
        /// </summary>
        public static float GenerateFactorFromRating(Rating rating)
        {
            if (rating == Rating.None)
            {
                return Random.Range(0.0f, 1.0f);
            }

            float min = BAND * (int)rating;
            // Kept just below the next band, since Range may return its maximum.
            return Random.Range(min, min + BAND * 0.999f);
        }
    }
}

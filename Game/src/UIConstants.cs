/*
 * Collects numeric constants and color tables that the UI shares. Each color is written as 0-255
 * channel values divided by 255, which puts it in Unity's 0-1 range. The const fields are compiled
 * into every caller. The Color tables are static fields built once: TypeColors holds four colors,
 * and DifficultyNodeColor and AchievementColors each hold three rows of color pairs.
 */
using UnityEngine;

static public class UIConstants {
    public const float ReturnCoinPercent = 0.3f;
    public const float AddFontSizeToCategoryButtonCoef = 0.2f;
    public const int IsLoadingItem = -1;
    public const int NoItem = -2;
    public const int CategoryMultiplier = -100;
    public const int PrefabNumber = 5;
    public const int MenuNumber = 4;
    public const int CategoryAchievementTotalSongCount = 5;

    /// <summary>
    /// Indexed 0 to 3. Each channel is a float division, so 212f/255 is about 0.83.
    /// </summary>
    public static Color[] TypeColors = new Color[]{
        new Color (0f, 212f/255, 184f/255, 255f/255),       //ltblue
        new Color (146f/255, 118f/255, 214f/255, 255f/255), //dark purple
        new Color (71f/255,136f/255,244f/255, 255f/255),    //blue
        new Color (248f/255, 106f/255, 80f/255, 255f/255)   //red
    };

    /// <summary>
    /// The alpha 255/255 uses integer division and evaluates to exactly 1, so these colors are
    /// opaque. The other channels use float literals.
    /// </summary>
    public static Color CategoryButtonOnClickColor = new Color (246f/255, 170f/255, 75f/255, 255/255);
	public static Color CategoryButtonNormalColor = new Color (244f/255, 111f/255, 61f/255, 255/255);
    // 둥둥이 강조색
    public static Color[,] DifficultyNodeColor = new Color[,]{
        {new Color (199f/255, 223f/255, 225f/255, 255/255), new Color (129f/255, 145f/255, 146f/255, 255 / 255 )},
        {new Color (237f/255, 134f/255, 76f/255, 255/255), new Color (209f/255, 110f/255, 61f/255, 255/255)}, //# ed864c, d16e3d
        {new Color(253f/255, 177f/255, 77f/255, 255/255), new Color (213f/255, 132f/255, 40f/255, 255/255)} // # fdb14d, d58428
    };

    //쥬엘 강조색
    public static Color[,] AchievementColors = new Color[,]{
        {new Color  (139f/255, 195f/255, 74f/255, 255/255), new Color  (51f/255, 105f/255, 30f/255, 255/255)},
        {new Color  (255f/255, 179f/255, 75f/255, 255/255), new Color (214f/255, 133f/255, 34f/255, 255/255)},
        {new Color  (237f/255, 134f/255, 76f/255, 255/255), new Color  (193f/255, 95f/255, 52f/255, 255/255)}
    };
}

/*
 * Static settings and per-world tables shared by all scenes; volumes are on a scale that
 * cajaPinchos divides by 8.
 */
using UnityEngine;
using System.Collections;

public class gameData : MonoBehaviour {

	public static int musicVolume = 7;
	public static int sfxVolume = 3;
	public static int mundo = 1;
	public static int nivel = 1;
	/// <summary>
	/// Level counts per world; the per-world tables below have 8 and 5 entries to match.
	/// </summary>
	public static int[] nivelesNum = {8, 5};
	/// <summary>
	/// Left null here, so it must be assigned before use.
	/// </summary>
	public static int[] nivelesTotal;
	public static int[] nivelesThree;
	public static int[] grinsTotal;
	public static int bloqueo = 12;
	public static int lastTune1 = 3;
	public static int lastTune2 = 4;
	public static int loadPanel = 0;

	public static System.Collections.ArrayList gameItems = null;
	
	/// <summary>
	/// Three values for each level of each world, in the same world and level order as nivelesNum.
	/// </summary>
	public static float[][][] nivelesStarsTime = {new float[][] {new float[]{130, 105, 80}, new float[]{120, 118.05f, 61.819f}, new float[]{155, 110, 86.459f}, new float[]{145, 115, 86.439f}, new float[]{120, 95, 62.439f}, new float[]{145, 117.05f, 82.32f}, new float[]{170, 118.08f, 81.7f}, new float[]{350, 125.2008f, 90.82f}}, new float[][] {new float[]{90, 71.3f, 65.75f}, new float[]{114, 88, 75}, new float[]{97, 75.8f, 68}, new float[]{115.0608f, 83, 76.3f}, new float[]{3599.999f, 237.335f, 140.5f}}};

	/// <summary>
	/// One identifier per level, in the same shape as nivelesStarsTime.
	/// </summary>
	public static string[][] logrosGooglePlay = {new string[]{"ACHIEVEMENT_ID_1_1", "ACHIEVEMENT_ID_1_2", "ACHIEVEMENT_ID_1_3","ACHIEVEMENT_ID_1_4","ACHIEVEMENT_ID_1_5","ACHIEVEMENT_ID_1_6","ACHIEVEMENT_ID_1_7","ACHIEVEMENT_ID_1_8"}, new string[]{"ACHIEVEMENT_ID_2_1","ACHIEVEMENT_ID_2_2","ACHIEVEMENT_ID_2_3","ACHIEVEMENT_ID_2_4","ACHIEVEMENT_ID_2_5"}};
}

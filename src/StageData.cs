/*
 * Holds a static table of colour triples, ten rows of three floats each, read by row index and
 * channel index.
 */
using UnityEngine;

//======================================
// 스테이지에서 사용하는 데이타
//======================================
internal static class StageData
{
	public static float[,] rgb = {	{0.0f, 0.49f, 0.65f}, {0.0f, 0.21f, 0.36f},{0.0f,0.0f,0.0f},	// 1
									{0.20f, 0.09f, 0.10f},{0.30f, 0.09f, 0.10f},{0.50f, 0.09f, 0.10f},{0.70f, 0.09f, 0.10f},{0.70f, 0.09f, 0.10f},{0.70f, 0.09f, 0.10f},{0.70f, 0.09f, 0.10f}  
									};
}

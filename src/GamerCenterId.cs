/*
 * Holds a static table that converts an in-program achievement id into a Game Center achievement
 * id string. Keys 0 and 1001–1007 map to an empty string. The 2000-range keys map to "BJ" codes.
 * Reading an unlisted key through the indexer throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 程序加游戏ID与成就ID转化表
/// </summary>
public class GamerCenterId : MonoBehaviour
{
	/// <summary>
	/// The codes cannot be computed from the key because the keys jump in tens and the codes skip
	/// numbers. For example, 2027 maps to BJ021 while 2031 maps to BJ023, and 2041 maps to BJ043.
	/// </summary>
	public static Dictionary<int, string> gameCenter_ID = new Dictionary<int, string> () 
	{
        { 1001, string.Empty },
        { 1002, string.Empty },
        { 1003, string.Empty },
        { 1004, string.Empty },
        { 1005, string.Empty },
        { 1006, string.Empty },
        { 1007, string.Empty },
        { 2001, "BJ001" },
        { 2002, "BJ002" },
        { 2003, "BJ003" },
        { 2004, "BJ004" },
        { 2005, "BJ005" },
        { 2006, "BJ006" },
        { 2007, "BJ007" },
        { 2011, "BJ008" },
        { 2012, "BJ009" },
        { 2013, "BJ010" },
        { 2014, "BJ011" },
        { 2015, "BJ012" },
        { 2016, "BJ013" },
        { 2017, "BJ014" },
        { 2021, "BJ015" },
        { 2022, "BJ016" },
        { 2023, "BJ017" },
        { 2024, "BJ018" },
        { 2025, "BJ019" },
        { 2026, "BJ020" },
        { 2027, "BJ021" },
        { 2031, "BJ023" },
        { 2032, "BJ024" },
        { 2033, "BJ025" },
        { 2034, "BJ026" },
        { 2035, "BJ027" },
        { 2036, "BJ028" },
        { 2041, "BJ043" },
        { 2042, "BJ044" },
        { 2043, "BJ045" },
        { 2044, "BJ046" },
        { 2045, "BJ047" },
        { 2046, "BJ048" },
        { 2047, "BJ049" },
        { 2048, "BJ050" },
		{ 0, string.Empty },
	}; 
}

// Stand-in for the online leaderboard service.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Leaderboard
{
	/// <summary>
	/// Scores live only in this list, for this run.
	/// </summary>
	private List<long> lScores = new List<long>();

	public void ReportScore(long lScore)
	{
		lScores.Add(lScore);
		Debug.Log("leaderboard score " + lScore + " reported");
	}

	public void Show()
	{
		Debug.Log("leaderboard: " + lScores.Count + " scores");

		int iRank = 1;
		foreach(long lScore in lScores.OrderByDescending(l => l))
			Debug.Log("  " + iRank++ + ". " + lScore);
	}
}

/*
 * Declares ReportScore, which accepts a long score; its body is empty.
 */
using UnityEngine;
using Prime31;

public class GameCenter : GameClass 
{
	public void ReportScore(long score)
	{
	}
}
